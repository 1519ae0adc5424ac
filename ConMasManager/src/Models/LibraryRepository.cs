/*
 * Reads and writes library documents for three libraries (common, report and image);
 * LabelList.ReportMode picks the document, label, link and role tables on each call. Saving runs
 * in one TransactionManager transaction on the shared ConnectionManager: SaveLibrary calls
 * SaveDocument once per uploaded file, and SaveDocument writes the document row, report links,
 * labels, roles and file body. SaveIrfdHistory then stores an FD revision and refreshes the FD
 * search text. Search methods build SQL from screen models, run a count first, then fetch one page
 * through PaginatedList. Access checks combine the admin user ID, group membership in
 * mst_group_affiation, the per-library role tables, and separate FD role tables for documents with
 * save type 2.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.FileManager;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Irfd;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// ライブラリ情報取得リポジトリ
    /// </summary>
    /// <history>
    /// 2010/06/03 IREPORTER11 レポートロジック
    /// </history>
    [Serializable()]
    public class LibraryRepository
    {
        /// <summary>
        /// データベース接続管理クラス
        /// </summary>
        protected ConnectionManager cm;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cm"></param>
        public LibraryRepository(ConnectionManager cm)
        {
            // Every command in this class takes its connection from cm.GetConnection(), and each
            // TransactionManager call is given this same cm. Keep both on the one instance so that
            // reads and writes see the same connection.
            this.cm = cm;
        }

        /// <summary>
        /// ライブラリ登録
        /// </summary>
        /// <param name="docInfo"></param>
        /// <param name="labels"></param>
        /// <param name="mode"></param>
        /// <param name="detailsType"></param>
        /// <param name="userId"></param>
        /// <param name="tempPath"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public int SaveLibrary(mst_report_document docInfo, List<Label> labels, LabelList.ReportMode mode, LibraryEditModel.DetailModeType detailsType, string userId, string tempPath, List<mst_group> groupList = null, bool isRoleNone = false)
        {
            // All documents saved in this call, with their labels, links, roles and FD history,
            // share one transaction and one timestamp.
            TransactionManager tm = new TransactionManager();
            // The transaction is opened before the first license check. Every statement below runs
            // on commands built on this.cm's connection, including those issued from SaveDocument,
            // SaveLibraryRoleNoneTran and SaveIrfdHistory.
            tm.BeginTransaction(this.cm);

            try
            {
                // One command object serves the whole save. Each later statement replaces its
                // CommandText and clears its Parameters before binding its own values, so no
                // statement depends on what the previous one left behind.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                // This one value is written as sys_regist_time and sys_update_time, and as
                // document_update_time for uploads, on the document row and on every label, link,
                // role and history row of this call.
                DateTime now = DateTime.Now;

                // Each uploaded file becomes its own document with its own new ID. The license is
                // checked before each file, so a limit reached part way returns 11050 before that
                // file is saved.
                if (docInfo.UploadFiles != null
                        && docInfo.UploadFiles.Count() > 0)
                {
                    // docInfo is a single shared object. Each SaveDocument call overwrites its
                    // document_id, and for uploads its names, type and content type. After the
                    // loop, docInfo describes the last file saved.
                    foreach (var file in docInfo.UploadFiles)
                    {
                        //IRライセンス数チェック
                        if (!License.IsNumbersLicense(cm, "doc"))
                        {
                            // 11050 is returned to the caller as the license-limit code. 0 means
                            // success.
                            return 11050;
                        }
                        // Passing the file switches SaveDocument into upload handling: the
                        // original name, content_type and document_update_time columns are
                        // written, and the body is streamed from file.FilePath after the row
                        // exists.
                        this.SaveDocument(cmd, detailsType, mode, docInfo, labels, now, groupList, isRoleNone, file);
                    }
                }
                else
                {
                    //IRライセンス数チェック
                    if (!License.IsNumbersLicense(cm, "doc"))
                    {
                        return 11050;
                    }
                    // With file left null, the INSERT or UPDATE leaves out document_name_org,
                    // document_update_time and content_type. No file body is written, so on Edit
                    // the stored body stays as it was.
                    this.SaveDocument(cmd, detailsType, mode, docInfo, labels, now, groupList, isRoleNone);
                }
                // FD history is written only for save_kbn 2, and only when a new FD file was given
                // or files were uploaded. It runs after SaveDocument because it reads the stored
                // document by the ID set there. When several files are uploaded, only the last
                // document ID set on docInfo is used.
                if ((docInfo.document_save_kbn == 2)
                    && (!string.IsNullOrEmpty(docInfo.IrfdFile.FilePath)
                        || (docInfo.UploadFiles != null && docInfo.UploadFiles.Count() > 0)))
                {
                    // SaveIrfdHistory receives the same command and timestamp, so the revision row
                    // and the irfd_text update carry the same time as the document row.
                    this.SaveIrfdHistory(cmd, docInfo, userId, now);
                }

                // The commit comes only after every document, label, link, role and the FD history
                // are written. Nothing from this call is committed until all of them succeed.
                tm.CommitTransaction(this.cm);
                return 0;
            }
            catch (Exception ex)
            {
                // AbortTransaction undoes everything since BeginTransaction, including files
                // already saved earlier in a multi-file upload. The exception then goes on to the
                // caller.
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        /// Writes one document inside the caller's transaction. It picks the table by mode, then
        /// inserts with a new sequence ID (Create) or updates by document_id (Edit). For the report
        /// library it then rewrites definition and report links. After that it rewrites labels,
        /// rewrites roles when a group list is given, and stores the file body when a file is
        /// given.
        /// </summary>
        private void SaveDocument(DbCommand cmd, LibraryEditModel.DetailModeType detailsType, LabelList.ReportMode mode, mst_report_document docInfo, List<Label> labels, DateTime now, List<mst_group> groupList = null, bool isRoleNone = false, mst_report_document.DocumentFiles file = null)
        {
            // One builder is reused for the document, link and label statements. Each reuse after
            // the first starts with sql.Clear(), so text from the previous statement never leaks
            // into the next.
            StringBuilder sql = new StringBuilder();

            //画面でアカウント変更などして環境情報が変わる可能性がある為再取得。
            var userId = Common.GetUserID(HttpContext.Current.User.Identity.Name);
            // userName is looked up from the ID just read. It is bound only for the common
            // library, whose tables carry the user-name columns.
            var userName = Common.GetUserName(userId);
            //登録テーブル名
            string tableName = string.Empty;
            // mode2 is passed with the file name to DocumentLibrary.GetExtensionIcon to work out
            // document_type. It is read only on Create with an upload.
            DocumentMode? mode2 = null;
            // Any mode other than ComLIb and ImageLib falls to the report table, including Rep,
            // Def and DefRep.
            if (mode == LabelList.ReportMode.ComLIb)
            {
                tableName = "mst_common_document";
                mode2 = DocumentMode.CommonLibrary;
            }
            else if (mode == LabelList.ReportMode.ImageLib)
            {
                tableName = "mst_image_document";
                mode2 = DocumentMode.ImageLibrary;
            }
            else
            {
                tableName = "mst_report_document";
                mode2 = DocumentMode.ReportLibrary;
            }

            if (detailsType == LibraryEditModel.DetailModeType.Create)
            {
                //画面の詳細タイプがCreateのとき

                if (file != null && (docInfo.document_save_kbn == 0 || docInfo.document_save_kbn == 2))
                {
                    // On Create with an upload of save type 0 or 2, both the display name and the
                    // original name come from the uploaded file, so a name typed on the screen is
                    // replaced. Other save types keep the screen's values.
                    docInfo.document_name = file.FileName;
                    docInfo.document_name_org = file.FileName;
                    // document_type is derived from the file name together with mode2, and is
                    // bound into the INSERT below like any screen value.
                    docInfo.document_type = DocumentLibrary.GetExtensionIcon(file.FileName, mode2);
                    docInfo.content_type = file.FileContentType;
                }

                //sequenceから登録するドキュメントIDを取得
                cmd.Parameters.Clear();
                // The ID is taken from the sequence before the INSERT, because the label, role,
                // link and file rows below all need it. mst_document_document_id_seq serves all
                // three document tables.
                cmd.CommandText = "SELECT nextval('mst_document_document_id_seq')";
                // GetDataSet returns one row holding the next sequence value. It is parsed through
                // its text form into document_id, which every later statement in this method
                // binds.
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    docInfo.document_id = int.Parse(dt.Rows[0][0].ToString());
                }

                //ドキュメント情報を登録
                sql.Append(" INSERT INTO {0}");
                sql.Append(" (");
                sql.Append("      document_id");
                sql.Append("     ,document_name");
                // Upload-only columns appear in the column list, the VALUES list and the
                // parameters under the same condition. All three must change together, or the
                // counts stop matching.
                if(file != null) sql.Append("     ,document_name_org");
                sql.Append("     ,document_type");
                sql.Append("     ,document_save_kbn");
                sql.Append("     ,document_path");
                sql.Append("     ,document_mobile_save");
                if(file != null) sql.Append("     ,document_update_time");
                sql.Append("     ,use_end_time");
                if(file != null) sql.Append("     ,content_type");
                sql.Append("     ,document_life_time");
                sql.Append("     ,document_manual_download");
                sql.Append("     ,is_other_app_open");
                sql.Append("     ,sys_regist_term");
                sql.Append("     ,sys_regist_user");
                sql.Append("     ,sys_regist_time");
                sql.Append("     ,sys_update_term");
                sql.Append("     ,sys_update_user");
                sql.Append("     ,sys_update_time");
                // Edit-status, GPS and lock columns are written only for FD documents in the
                // common library. Other tables or save types may not have these columns.
                if (mode == LabelList.ReportMode.ComLIb && docInfo.document_save_kbn == 2)
                {
                    sql.Append("     ,edit_status");
                    sql.Append("     ,gps_lat");
                    sql.Append("     ,gps_lon");
                    sql.Append("     ,gps_alt");
                    sql.Append("     ,lock_mode");
                }

                // User-name columns are written only for the common library.
                if (mode == LabelList.ReportMode.ComLIb)
                {
                	sql.Append("     ,sys_regist_user_name");
            	    sql.Append("     ,sys_update_user_name");
            	}

                sql.Append("     ,remarks");
                sql.Append(" )");
                sql.Append(" VALUES");
                sql.Append(" (");
                // Every :name placeholder here needs a parameter of the same name added below.
                // Adding a column means changing the column list, this list and the parameters
                // together.
                sql.Append("      :document_id");
                sql.Append("     ,:document_name");
                if(file != null) sql.Append("     ,:document_name_org");
                sql.Append("     ,:document_type");
                sql.Append("     ,:document_save_kbn");
                sql.Append("     ,:document_path");
                sql.Append("     ,:document_mobile_save");
                if(file != null) sql.Append("     ,:document_update_time");
                sql.Append("     ,:use_end_time");
                if(file != null) sql.Append("     ,:content_type");
                sql.Append("     ,:document_life_time");
                sql.Append("     ,:document_manual_download");
                sql.Append("     ,:is_other_app_open");
                sql.Append("     ,:sys_regist_term");
                sql.Append("     ,:sys_regist_user");
                sql.Append("     ,:sys_regist_time");
                sql.Append("     ,:sys_update_term");
                sql.Append("     ,:sys_update_user");
                sql.Append("     ,:sys_update_time");
                if (mode == LabelList.ReportMode.ComLIb && docInfo.document_save_kbn == 2)
                {
                    sql.Append("     ,:edit_status");
                    sql.Append("     ,:gps_lat");
                    sql.Append("     ,:gps_lon");
                    sql.Append("     ,:gps_alt");
                    sql.Append("     ,:lock_mode");
                }

                if (mode == LabelList.ReportMode.ComLIb)
                {
                   	sql.Append("     ,:sys_regist_user_name");
            	   	sql.Append("     ,:sys_update_user_name");
            	}

                sql.Append("     ,:remarks");
                sql.Append(" )");

                // The parameter list is rebuilt from scratch for the INSERT, so it holds exactly
                // the names used in the VALUES list.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docInfo.document_id));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_name", docInfo.document_name));
                if(file != null) cmd.Parameters.Add(DbFactory.CreateParameter("document_name_org", docInfo.document_name_org));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_type", docInfo.document_type));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_save_kbn", docInfo.document_save_kbn));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_path", docInfo.document_path));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_mobile_save", docInfo.document_mobile_save));
                // document_update_time gets the call's timestamp only when a file was uploaded. A
                // save without a file leaves the column out entirely.
                if(file != null) cmd.Parameters.Add(DbFactory.CreateParameter("document_update_time", now));
                cmd.Parameters.Add(DbFactory.CreateParameter("use_end_time", docInfo.use_end_time));
                if(file != null) cmd.Parameters.Add(DbFactory.CreateParameter("content_type", docInfo.content_type));
                // This converts the lifetime from the screen unit into minutes before it is bound.
                // GetDocumentData calls SetLifeTimeDay to convert back. It is computed from the
                // screen's day, hour and minute values, so each file of one save gets the same value.
                docInfo.SetLifeTimeMinuite();
                cmd.Parameters.Add(DbFactory.CreateParameter("document_life_time", docInfo.document_life_time));
                // The bool is stored as 1 or 0. GetDocumentData reads it back as true only when
                // the column text is "1".
                cmd.Parameters.Add(DbFactory.CreateParameter("document_manual_download", docInfo.document_manual_download ? 1 : 0));
                // An empty IsOtherAppOpen is stored as "1", and the default is written back into
                // docInfo.
                if (string.IsNullOrEmpty(docInfo.IsOtherAppOpen))
                    docInfo.IsOtherAppOpen = "1";
                cmd.Parameters.Add(DbFactory.CreateParameter("is_other_app_open", docInfo.IsOtherAppOpen));
                // The terminal columns record Environment.MachineName, the name of the machine
                // running this code, for both the registration and update fields.
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                if (mode == LabelList.ReportMode.ComLIb && docInfo.document_save_kbn == 2)
                {
                    // These five values are bound only under the same common-library and
                    // save-type-2 condition that added their columns, so the parameter names
                    // always match the SQL text.
                    cmd.Parameters.Add(DbFactory.CreateParameter("edit_status", docInfo.EditStatus));
                    cmd.Parameters.Add(DbFactory.CreateParameter("gps_lat", docInfo.GpsLat));
                    cmd.Parameters.Add(DbFactory.CreateParameter("gps_lon", docInfo.GpsLon));
                    cmd.Parameters.Add(DbFactory.CreateParameter("gps_alt", docInfo.GpsAlt));
                    cmd.Parameters.Add(DbFactory.CreateParameter("lock_mode", docInfo.LockMode));
                }

                if (mode == LabelList.ReportMode.ComLIb)
                {
                	cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user_name", userName));
	            	cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user_name", userName));
            	}

                // Remarks are bound as given. A null value on the model is handed to
                // DbFactory.CreateParameter unchanged.
                cmd.Parameters.Add(DbFactory.CreateParameter("remarks", docInfo.Remarks));
            }
            else if (detailsType == LibraryEditModel.DetailModeType.Edit)
            {
                //画面の詳細タイプがEditのとき
                if (file != null && (docInfo.document_save_kbn == 0 || docInfo.document_save_kbn == 2))
                {
                    // On edit, document_name and document_type keep the screen values. Only the
                    // original file name and content type follow the new upload.
                    docInfo.document_name_org = file.FileName;
                    docInfo.content_type = file.FileContentType;
                }

                // The UPDATE has no sys_regist_* columns, so the original registration user,
                // terminal and time stay as they were.
                sql.Append(" UPDATE {0} SET");
                sql.Append("      document_name=:document_name");
                if(file != null) sql.Append("     ,document_name_org=:document_name_org");
                sql.Append("     ,document_type=:document_type");
                sql.Append("     ,document_save_kbn=:document_save_kbn");
                sql.Append("     ,document_path=:document_path");
                sql.Append("     ,document_mobile_save=:document_mobile_save");
                if(file != null) sql.Append("     ,document_update_time=:document_update_time");
                sql.Append("     ,use_end_time=:use_end_time");
                if(file != null) sql.Append("     ,content_type=:content_type");
                sql.Append("     ,document_life_time=:document_life_time");
                sql.Append("     ,document_manual_download =:document_manual_download");
                sql.Append("     ,is_other_app_open = :is_other_app_open");
                sql.Append("     ,sys_update_term=:sys_update_term");
                sql.Append("     ,sys_update_user=:sys_update_user");
                sql.Append("     ,sys_update_time=:sys_update_time");
                if (mode == LabelList.ReportMode.ComLIb && docInfo.document_save_kbn == 2)
                {
                    sql.Append("     ,edit_status=:edit_status");
                    sql.Append("     ,gps_lat=:gps_lat");
                    sql.Append("     ,gps_lon=:gps_lon");
                    sql.Append("     ,gps_alt=:gps_alt");
                    sql.Append("     ,lock_mode=:lock_mode");
                }

                if (mode == LabelList.ReportMode.ComLIb)
                {
                	sql.Append("     ,sys_update_user_name=:sys_update_user_name");
            	}

                sql.Append("     ,remarks = :remarks");
                sql.Append(" WHERE");
                // On Edit, document_id is the ID already on docInfo, not a new sequence value, so
                // the screen must supply the existing document's ID.
                sql.Append("     document_id=:document_id");

                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docInfo.document_id));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_name", docInfo.document_name));
                if(file != null) cmd.Parameters.Add(DbFactory.CreateParameter("document_name_org", docInfo.document_name_org));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_type", docInfo.document_type));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_save_kbn", docInfo.document_save_kbn));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_path", docInfo.document_path));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_mobile_save", docInfo.document_mobile_save));
                if(file != null) cmd.Parameters.Add(DbFactory.CreateParameter("document_update_time", now));
                cmd.Parameters.Add(DbFactory.CreateParameter("use_end_time", docInfo.use_end_time));
                if(file != null) cmd.Parameters.Add(DbFactory.CreateParameter("content_type", docInfo.content_type));
                docInfo.SetLifeTimeMinuite();
                cmd.Parameters.Add(DbFactory.CreateParameter("document_life_time", docInfo.document_life_time));
                cmd.Parameters.Add(DbFactory.CreateParameter("document_manual_download", docInfo.document_manual_download ? 1 : 0));
                if (string.IsNullOrEmpty(docInfo.IsOtherAppOpen))
                    docInfo.IsOtherAppOpen = "1";
                cmd.Parameters.Add(DbFactory.CreateParameter("is_other_app_open", docInfo.IsOtherAppOpen));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                if (mode == LabelList.ReportMode.ComLIb && docInfo.document_save_kbn == 2)
                {
                    cmd.Parameters.Add(DbFactory.CreateParameter("edit_status", docInfo.EditStatus));
                    cmd.Parameters.Add(DbFactory.CreateParameter("gps_lat", docInfo.GpsLat));
                    cmd.Parameters.Add(DbFactory.CreateParameter("gps_lon", docInfo.GpsLon));
                    cmd.Parameters.Add(DbFactory.CreateParameter("gps_alt", docInfo.GpsAlt));
                    cmd.Parameters.Add(DbFactory.CreateParameter("lock_mode", docInfo.LockMode));
                }

                if (mode == LabelList.ReportMode.ComLIb)
                {
                    // Only the update user name is written on Edit. The registration user name
                    // from Create stays.
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user_name", userName));
                }

                cmd.Parameters.Add(DbFactory.CreateParameter("remarks", docInfo.Remarks));
            }

            // {0} is always one of the three fixed table names chosen above.
            cmd.CommandText = string.Format(sql.ToString(), tableName);
            // This one call runs whichever INSERT or UPDATE was built above, with {0} now replaced
            // by the real table name.
            cmd.ExecuteNonQuery();

            // レポートモードのとき
            if (mode == LabelList.ReportMode.RepLIb)
            {
                //定義・帳票との紐付けを設定
                string defTableName = "def_report_document";
                string repTableName = "rep_report_document";
                string defName = "def_top_id";
                string repName = "rep_top_id";
                //DELETE
                sql.Clear();
                // One DELETE template with {0} serves both link tables. It is formatted twice
                // below, and document_id is bound again each time because Parameters is cleared.
                sql.Append(" DELETE FROM {0} WHERE document_id = :document_id");
                cmd.CommandText = string.Format(sql.ToString(), defTableName);
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docInfo.document_id));
                cmd.ExecuteNonQuery();

                cmd.CommandText = string.Format(sql.ToString(), repTableName);
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docInfo.document_id));
                cmd.ExecuteNonQuery();

                //INSERT
                sql.Clear();
                sql.Append(" INSERT INTO {0}");
                sql.Append(" (");
                // {1} is the key column name, so one INSERT template serves both link tables. The
                // parameter is always :top_id.
                sql.Append("      {1}");
                sql.Append("     ,document_id");
                sql.Append("     ,add_rep");
                sql.Append("     ,sys_regist_term");
                sql.Append("     ,sys_regist_user");
                sql.Append("     ,sys_regist_time");
                sql.Append("     ,sys_update_term");
                sql.Append("     ,sys_update_user");
                sql.Append("     ,sys_update_time");
                sql.Append(" )");
                sql.Append(" VALUES");
                sql.Append(" (");
                sql.Append("      :top_id");
                sql.Append("     ,:document_id");
                sql.Append("     ,:add_rep");
                sql.Append("     ,:sys_regist_term");
                sql.Append("     ,:sys_regist_user");
                sql.Append("     ,:sys_regist_time");
                sql.Append("     ,:sys_update_term");
                sql.Append("     ,:sys_update_user");
                sql.Append("     ,:sys_update_time");
                sql.Append(" )");

                //DEF
                foreach (var def in docInfo.DefTop)
                {
                    // CommandText is set inside the loop. It has the same value on each pass, and
                    // the parameters are rebuilt for each link row.
                    cmd.CommandText = string.Format(sql.ToString(), defTableName, defName);
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docInfo.document_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("top_id", def.def_top_id));
                    // add_rep only has meaning for report links, so definition links store NULL.
                    cmd.Parameters.Add(DbFactory.CreateParameter("add_rep", DBNull.Value));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                    cmd.ExecuteNonQuery();
                }

                //REP
                foreach (var rep in docInfo.RepTop)
                {
                    cmd.CommandText = string.Format(sql.ToString(), repTableName, repName);
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docInfo.document_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("top_id", rep.rep_top_id));
                    // rep.AddNew is stored as add_rep. GetDocumentData later reads any non-empty
                    // value other than "0" back as 1.
                    cmd.Parameters.Add(DbFactory.CreateParameter("add_rep", rep.AddNew));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                    cmd.ExecuteNonQuery();
                }
            }

            // The label link table follows the same three-way mode choice as the document table,
            // with every other mode falling to the report table.
            string labelTableName = string.Empty;

            // ラベルを登録
            if (mode == LabelList.ReportMode.ComLIb)
            {
                labelTableName = "common_document_label";
            }
            else if (mode == LabelList.ReportMode.ImageLib)
            {
                labelTableName = "image_document_label";
            }
            else
            {
                // mode == LabelList.ReportMode.RepLIb
                labelTableName = "report_document_label";
            }

            // 既存ラベルを削除
            cmd.CommandText = string.Format("DELETE FROM {0} WHERE document_id = :document_id", labelTableName);
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docInfo.document_id));
            cmd.ExecuteNonQuery();
            sql.Clear();

            sql.Append(" INSERT INTO {0}");
            sql.Append(" (");
            sql.Append("      document_id");
            sql.Append("     ,mst_label_id");
            sql.Append("     ,sys_regist_term");
            sql.Append("     ,sys_regist_user");
            sql.Append("     ,sys_regist_time");
            sql.Append("     ,sys_update_term");
            sql.Append("     ,sys_update_user");
            sql.Append("     ,sys_update_time");
            sql.Append(" )");
            sql.Append(" VALUES");
            sql.Append(" (");
            sql.Append("      :document_id");
            sql.Append("     ,:mst_label_id");
            sql.Append("     ,:sys_regist_term");
            sql.Append("     ,:sys_regist_user");
            sql.Append("     ,:sys_regist_time");
            sql.Append("     ,:sys_update_term");
            sql.Append("     ,:sys_update_user");
            sql.Append("     ,:sys_update_time");
            sql.Append(" )");
            // CommandText is set once before the loop, because only the parameter values change
            // from one label to the next.
            cmd.CommandText = string.Format(sql.ToString(), labelTableName);

            // labels must not be null. An empty list, or one with no checked entry, leaves the
            // document with no labels after the DELETE above.
            foreach (var label in labels)
            {
                if (!label.Chk)
                {
                    continue;
                }

                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", docInfo.document_id));
                // label.ID is text. A non-numeric ID makes int.Parse throw, and SaveLibrary's
                // catch then rolls back the whole save.
                cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", int.Parse(label.ID)));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

                cmd.ExecuteNonQuery();
            }

            // Roles are rewritten only when the caller passes a group list. A null list leaves the
            // existing roles untouched.
            if (groupList != null)
                this.SaveLibraryRoleNoneTran(cmd, groupList, isRoleNone, docInfo.document_id, userId, now, mode);
            // ドキュメント本体をファイルから読み込んで保存
            if(file != null)
            {
                // The file body is written after the row exists, inside the same transaction. The
                // table name given here is mst_common_document for every mode.
                DocumentLibrary manager = new DocumentLibrary(this.cm, "mst_common_document");
                // The temporary upload file is opened read-only. The using block closes it once
                // manager.SaveDocument returns. A missing file throws, and the whole save is
                // rolled back.
                using (var fileStream = new FileStream(file.FilePath, FileMode.Open, FileAccess.Read))
                {
                    // The body is stored under the document_id set earlier in this method, so the
                    // row and its file share one ID.
                    manager.SaveDocument(docInfo.document_id, fileStream);
                }
            }
        }

        /// <summary>
        /// Stores one FD revision for docInfo.document_id. It gathers the stored PDF body and the
        /// FD bytes, then inserts a new revision or overwrites the current one depending on
        /// FD_USE_HISTORY, and finally refreshes irfd_text. It runs on the caller's command and
        /// timestamp.
        /// </summary>
        private void SaveIrfdHistory(DbCommand cmd, mst_report_document docInfo, string userId, DateTime now)
        {
            // The PDF is read back from the store by document ID, so SaveDocument must have
            // written it first.
            var manager = new DocumentLibrary(this.cm, "mst_common_document");
            // pdfFile is the body SaveDocument just wrote, or the body already stored when no new
            // file came. It is copied into the revision row as PdfFile.
            var pdfFile = manager.GetDocument(docInfo.document_id);
            byte[] irfdFile;
            if (!string.IsNullOrEmpty(docInfo.IrfdFile.FilePath))
            {
                using (FileStream fs = new FileStream(docInfo.IrfdFile.FilePath, FileMode.Open, FileAccess.Read))
                {
                    // FileConverter.AsBinary turns the open stream into the byte array kept in
                    // irfdFile. The same bytes are stored and then parsed for search text below.
                    irfdFile = FileConverter.AsBinary(fs);
                }
            }
            else
            {
                // When no new FD file came with the request, the latest stored revision's FD data
                // is reused. This needs at least one revision to exist, or the value is null.
                irfdFile = this.GetCurrentDocumentIrfd(docInfo.document_id).IrfdFile;
            }

            var fdUseHistory = ConMasUtility.GetMstCommonValue(cm, "LIBRARY", "FD_USE_HISTORY", string.Empty);
            // With FD_USE_HISTORY "1", each save adds revision RevNo+1 and the older ones stay.
            // Any other value, including a missing setting, overwrites revision RevNo in place.
            if (fdUseHistory == "1")  // 1: Deny overwriting of before version and save new version.
            {
                // RevNo on docInfo.IrfdFile is the revision the screen was showing. With RevNo 3
                // the new row becomes revision 4, and the revision 3 row is left unchanged.
                CommonDocumentIrfdManager.Insert(cmd, new Wellarix.BrilaTra.API.Data.CommonDocumentIrfd
                {
                    DocumentId = docInfo.document_id,
                    RevNo = docInfo.IrfdFile.RevNo + 1,
                    IrfdFile = irfdFile,
                    IrfdFileName = docInfo.IrfdFile.FileName,
                    PdfFile = pdfFile,
                    PdfFileName = docInfo.document_name_org,
                    SysRegistTerm = Environment.MachineName,
                    SysRegistUser = userId,
                    SysRegistTime = now,
                    SysUpdateTerm = Environment.MachineName,
                    SysUpdateUser = userId,
                    SysUpdateTime = now,
                });
            }
            else
            {
                // The update targets the row keyed by document_id and RevNo. With RevNo 3,
                // revision 3 receives the new FD and PDF data and its update fields, its
                // registration fields stay, and no row is added.
                CommonDocumentIrfdManager.Update(cmd, docInfo.document_id, docInfo.IrfdFile.RevNo, new Dictionary<string, object>()
                {
                    { CommonDocumentIrfdManager.FieldName.IrfdFile, irfdFile  },
                    { CommonDocumentIrfdManager.FieldName.IrfdFileName, docInfo.IrfdFile.FileName },
                    { CommonDocumentIrfdManager.FieldName.PdfFile, pdfFile },
                    { CommonDocumentIrfdManager.FieldName.PdfFileName, docInfo.document_name_org },
                    { CommonDocumentIrfdManager.FieldName.SysUpdateTerm, Environment.MachineName },
                    { CommonDocumentIrfdManager.FieldName.SysUpdateUser, userId },
                    { CommonDocumentIrfdManager.FieldName.SysUpdateTime, now  },
                });
            }

            // Only text fields are pulled from the FD data and joined with spaces into irfd_text,
            // the column that the FD text search in GetDocument reads.
            var irfdList = IrfdManager.GetIrfdDataList(irfdFile, new[] { IrfdManager.FORMAT_TEXT });
            // For text fields "A", "B" and "C" the stored text is "A B C". With no text fields,
            // string.Join returns an empty string, which clears the old search text.
            var text = string.Join(" ", irfdList.Select(irfd => irfd.TextData));
            // irfd_text is updated through the caller's command, so it lands in the same unit of
            // work as the revision row.
            MstCommonDocumentManager.Update(cmd, docInfo.document_id, new Dictionary<string, object> {
                { MstCommonDocumentManager.FieldName.IrfdText, text },
            });
        }

        /// <summary>
        /// FDドキュメント保存時、指定したファイルがIRFDドキュメントか判定する
        /// </summary>
        /// <param name="filePath">ファイルパス。アップロードされたファイルは一時フォルダに一定時間は保存されているため、
        /// そのパスを指定。</param>
        /// <returns>IRFDドキュメントであればtrue、そうでなければfalse</returns>
        /// <history>
        /// 2019/12/03 #7740 #7725 新規作成
        /// </history>
        public bool IsValidIrfdFile(string filePath)
        {
            // The file is treated as FD only when IrfdManager can build a document from its bytes.
            // A missing file throws instead of returning false.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // The whole file is loaded into memory before it is parsed.
                var bin = FileConverter.AsBinary(fs);
                // A null result is the only signal of a non-FD file. An exception thrown by
                // GetFdDocument is not caught here and goes to the caller.
                var fdDoc = IrfdManager.GetFdDocument(bin);
                if (fdDoc == null)
                {
                    return false;
                }
            }

            // Reached only when a document was built from the bytes. The stream is already closed
            // at this point.
            return true;
        }

        /// <summary>
        /// ライブラリ権限情報更新
        /// </summary>
        /// <param name="docInfo"></param>
        /// <param name="labels"></param>
        /// <param name="mode"></param>
        /// <param name="detailsType"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public void SaveLibraryRole(DbCommand cmd, List<mst_group> groupList, bool isRoleNone,int documentId, string userId, DateTime now, LabelList.ReportMode mode)
        {
            // Wraps SaveLibraryRoleNoneTran in its own transaction, for callers that change roles
            // without saving the document. The cmd passed in is used as is, so it must already
            // carry a connection from this.cm.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                // The role rewrite runs in this one step. A failure inside it reaches the catch
                // and rolls back the DELETE as well.
                this.SaveLibraryRoleNoneTran(cmd, groupList, isRoleNone, documentId, userId, now, mode);
                tm.CommitTransaction(this.cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(this.cm);
                // The transaction is aborted before the exception leaves, so a failed role rewrite
                // does not remove the existing rows.
                throw ex;
            }
        }
        /// <summary>
        /// ライブラリ権限情報更新LowsLever
        /// </summary>
        /// <param name="docInfo"></param>
        /// <param name="labels"></param>
        /// <param name="mode"></param>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public void SaveLibraryRoleNoneTran(DbCommand cmd, List<mst_group> groupList, bool isRoleNone,int documentId, string userId, DateTime now, LabelList.ReportMode mode)
        {
            StringBuilder sql = new StringBuilder();
            //登録テーブル名
            string tableName = "mst_common_document_role";
            if (mode == LabelList.ReportMode.RepLIb)
            {
                tableName = "mst_report_document_role";
            }
            else if (mode == LabelList.ReportMode.ImageLib)
            {
                tableName = "mst_image_document_role";
            }

            //権限区分を設定
            cmd.CommandText = string.Format("DELETE FROM {0} WHERE document_id = :document_id", tableName);
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
            // The DELETE runs on every call, so the document ends up with exactly the rows written
            // below and nothing from before.
            cmd.ExecuteNonQuery();

            // Role rows are always cleared first. With isRoleNone set, or an empty group list, no
            // rows are written, and no rows means everyone can access the document. Only groups
            // with IsReferRole get a row.
            if (groupList.Count > 0 && !isRoleNone)
            {
                sql.Append(" INSERT INTO {0} (");
                sql.Append("  document_id");
                sql.Append(" ,group_id");
                sql.Append(" ,sys_regist_term");
                sql.Append(" ,sys_regist_user");
                sql.Append(" ,sys_regist_time");
                sql.Append(" ,sys_update_term");
                sql.Append(" ,sys_update_user");
                sql.Append(" ,sys_update_time");
                sql.Append("  ) VALUES (");
                sql.Append("  :document_id");
                sql.Append(" ,:group_id");
                sql.Append(" ,:sys_regist_term");
                sql.Append(" ,:sys_regist_user");
                sql.Append(" ,:sys_regist_time");
                sql.Append(" ,:sys_update_term");
                sql.Append(" ,:sys_update_user");
                sql.Append(" ,:sys_update_time");
                sql.Append(" )");

                // CommandText is set once and reused. Only the parameter values change per group.
                cmd.CommandText = string.Format(sql.ToString(), tableName);

                // Only IsReferRole is read. With groups 10 (refer), 11 (no refer) and 12 (refer),
                // rows are written for 10 and 12. A list in which no group has IsReferRole writes
                // no row, which leaves the document open to everyone, just as isRoleNone does.
                var referGroups = groupList.Where((child) => child.IsReferRole);
                foreach(var child in referGroups)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("group_id", child.group_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Replaces the FD role rows for one document in its own transaction. It deletes them all,
        /// then inserts one row per group that has read or edit set, storing each flag as 1 or 0. A
        /// group with edit only gets RoleIrfdRead 0 and RoleIrfdUpdate 1, and a group with neither
        /// gets no row. cmd must already carry a connection.
        /// </summary>
        public void SaveLibraryFdRole(DbCommand cmd, List<mst_group> groupList, int documentId, string userId, DateTime now)
        {
            var tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                // みんながアクセス可能でもロールを登録しておく
                CommonDocumentIrfdRoleManager.Delete(cmd, documentId);
                // Groups with neither flag are skipped, so the FD role table holds only groups
                // that have at least one permission.
                foreach(var g in groupList.Where(g => g.IsReferRole || g.IsEditRole))
                {
                    var role = new Wellarix.BrilaTra.API.Data.CommonDocumentIrfdRole
                    {
                        DocumentId = documentId,
                        GroupId = g.group_id,
                        RoleIrfdRead = g.IsReferRole ? 1 : 0,
                        RoleIrfdUpdate = g.IsEditRole ? 1 : 0,
                        SysRegistTerm = Environment.MachineName,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = Environment.MachineName,
                        SysUpdateUser = userId,
                        SysUpdateTime = now,
                    };
                    // Each insert uses the caller's command, inside the transaction begun above.
                    CommonDocumentIrfdRoleManager.Insert(cmd, role);
                }
                // The delete and all inserts are committed together. A failure in any of them
                // leaves the earlier FD roles in place.
                tm.CommitTransaction(this.cm);
            }
            catch (Exception ex)
            {
                // Rolls back the delete and any inserts made before the failure, then rethrows.
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        /// ライブラリ削除
        /// </summary>
        /// <param name="docIdList"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public bool DeleteLibrary(List<string> docIdList, LabelList.ReportMode mode)
        {
            // One transaction covers the whole list, so the documents are removed together or not
            // at all.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);

            try
            {
                string tableName = string.Empty;
                // mode2 is the short library name that the ConMasUtility label helpers expect:
                // "common", "image" or "report".
                string mode2 = string.Empty;
                if (mode == LabelList.ReportMode.ComLIb)
                {
                    tableName = "mst_common_document";
                    mode2 = "common";
                }
                else if (mode == LabelList.ReportMode.ImageLib)
                {
                    tableName = "mst_image_document";
                    mode2 = "image";
                }
                else
                {
                    tableName = "mst_report_document";
                    mode2 = "report";
                }

                // Unlike the save path, the mode's own document table is passed to DocumentLibrary
                // here.
                DocumentLibrary manager = new DocumentLibrary(this.cm, tableName);
                LabelRepository repository = new LabelRepository(this.cm);
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                DataTable labels = null;
                // IDs arrive as text, and each must parse as an int. A bad ID throws, the catch
                // rolls back every deletion already made in the list, and false is returned.
                foreach (string id in docIdList)
                {
                    // Labels are read before the delete, while their link rows still exist, so
                    // auto-created labels that are no longer used can be removed afterwards.
                    labels = ConMasUtility.GetAttachLabelsOfDocument(cmd, int.Parse(id), mode2);

                    // The document is removed by ID through the DocumentLibrary bound to the
                    // mode's table.
                    manager.DeleteDocument(int.Parse(id), "");

                    if (labels != null)
                    {
                        // This runs after the delete, with the label list read before it, so the
                        // helper can tell which auto-created labels no longer have any document.
                        ConMasUtility.DeleteLabelAutoOfDocument(cmd, labels, mode2);
                        // The label table is disposed once it has been used for this document. The
                        // variable is reassigned on the next pass.
                        labels.Dispose();
                    }

                    if (mode == LabelList.ReportMode.ComLIb)
                    {
                        // FD revisions are stored apart from the document and are removed only in
                        // common-library mode.
                        CommonDocumentIrfdManager.Delete(cmd, int.Parse(id));
                    }
                }
                // The commit comes after the last ID, so a failure on a later document also undoes
                // the earlier ones.
                tm.CommitTransaction(this.cm);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure rolls back every document in the list and returns false instead of
                // throwing.
                MvcApplication.logger.Error("DeleteLibrary failed.", ex);
                // The error is logged before the rollback, and the caller only sees false.
                tm.AbortTransaction(this.cm);
                return false;
            }
        }

        /// <summary>
        ///定義ドキュメント取得
        /// </summary>
        /// <param name="locale"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public def_top GetDefTopList(int id, string locale)
        {
            try
            {
                // The command is disposed when the using block ends. The connection itself belongs
                // to cm and is not closed here.
                using (DbCommand cmd = DbFactory.CreateCommand())
                    {

                    cmd.Connection = this.cm.GetConnection();
                    StringBuilder sql = new StringBuilder();
                    sql.Clear();

                    sql.Append(" SELECT");
                    sql.Append("  t1.DEF_TOP_ID");
                    sql.Append(" ,t1.DEF_TOP_ORG");
                    sql.Append(" ,t1.REV_NO");
                    // A missing name is shown as "..".
                    sql.Append(" ,COALESCE(t1.DEF_TOP_NAME, '..') AS DEF_TOP_NAME");
                    sql.Append(" ,t1.REPORT_TYPE");
                    sql.Append(" ,t1.DEF_SHEET_COUNT");
                    sql.Append(" ,t1.AUTO_GEN");
                    sql.Append(" ,t1.PUBLIC_STATUS");
                    sql.Append(" ,t1.AUTO_SELECT_GEN");
                    sql.Append(" ,t1.MOBILE_SAVE");
                    sql.Append(" ,t1.REMARKS_EDIT");
                    sql.Append(" ,t1.TOP_REMARKS_NAME1");
                    sql.Append(" ,t1.TOP_REMARKS_NAME2");
                    sql.Append(" ,t1.TOP_REMARKS_NAME3");
                    sql.Append(" ,t1.TOP_REMARKS_NAME4");
                    sql.Append(" ,t1.TOP_REMARKS_NAME5");
                    sql.Append(" ,t1.TOP_REMARKS_NAME6");
                    sql.Append(" ,t1.TOP_REMARKS_NAME7");
                    sql.Append(" ,t1.TOP_REMARKS_NAME8");
                    sql.Append(" ,t1.TOP_REMARKS_NAME9");
                    sql.Append(" ,t1.TOP_REMARKS_NAME10");
                    sql.Append(" ,t1.TOP_REMARKS1");
                    sql.Append(" ,t1.TOP_REMARKS2");
                    sql.Append(" ,t1.TOP_REMARKS3");
                    sql.Append(" ,t1.TOP_REMARKS4");
                    sql.Append(" ,t1.TOP_REMARKS5");
                    sql.Append(" ,t1.TOP_REMARKS6");
                    sql.Append(" ,t1.TOP_REMARKS7");
                    sql.Append(" ,t1.TOP_REMARKS8");
                    sql.Append(" ,t1.TOP_REMARKS9");
                    sql.Append(" ,t1.TOP_REMARKS10");
                    sql.Append(" ,t1.SYS_REGIST_TERM");
                    sql.Append(" ,t1.SYS_REGIST_USER");
                    // The _ORG alias keeps the user name stored in def_top apart from the current
                    // mst_user name joined below. Both are needed by GetUserNameDisplay.
                    sql.Append(" ,t1.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                    sql.Append(" ,t1.SYS_REGIST_TIME");
                    sql.Append(" ,t1.SYS_UPDATE_TERM");
                    sql.Append(" ,t1.SYS_UPDATE_USER");
                    sql.Append(" ,t1.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                    sql.Append(" ,t1.SYS_UPDATE_TIME");
                    // These CASE expressions turn each code into its display name inside the SQL,
                    // so no per-row lookup is needed.
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(PublicStatusOptions), "t1.public_status", false) + " as PUBLIC_STATUS_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(ReportTypeOptions), "t1.report_type", false) + " as REPORT_TYPE_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoGenOptions), "t1.auto_gen", false) + " as AUTO_GEN_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoSelectGenOptions), "t1.auto_select_gen", false) + " as AUTO_SELECT_GEN_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(MobileSaveOptions), "t1.mobile_save", false) + " as MOBILE_SAVE_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(RemarksEditOptions), "t1.remarks_edit", false) + " as REMARKS_EDIT_NAME");
                    // t11 and t12 are left joins, so a user missing from mst_user gives an empty
                    // current name rather than dropping the row.
                    sql.Append(" ,t11.user_name as SYS_REGIST_USER_NAME");
                    sql.Append(" ,t12.user_name as SYS_UPDATE_USER_NAME");

                    // A NULL mobile report save counts as 1 (yes).
                    sql.Append(" ,COALESCE(t1.MOBILE_REPORT_SAVE, 1) AS MOBILE_REPORT_SAVE");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(MobileSaveOptions), "COALESCE(t1.mobile_report_save, 1)", false) + " as MOBILE_REPORT_SAVE_NAME");

                    sql.Append(" From");
                    sql.Append("  DEF_TOP t1");

                    sql.Append("  Left Join mst_user t11 On t1.sys_regist_user = t11.user_id");
                    sql.Append("  Left Join mst_user t12 On t1.sys_update_user = t12.user_id");

                    // The ID is bound as a parameter. No user or role check is made here, so
                    // callers decide who may see the definition.
                    sql.Append(" WHERE t1.DEF_TOP_ID = :id");


                    cmd.CommandText = sql.ToString();

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("id", id));
                    def_top model = new def_top();
                    // At most one row matches the ID. When none matches, a blank model is returned
                    // rather than null.
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each numeric column is parsed from its text. A NULL column gives an
                            // empty string and int.Parse throws, so these columns must be non-NULL
                            // for the row to load.
                            model.def_top_id = int.Parse(dr["DEF_TOP_ID"].ToString());
                            model.def_top_org = int.Parse(dr["DEF_TOP_ORG"].ToString());
                            model.rev_no = int.Parse(dr["REV_NO"].ToString());
                            model.def_top_name = dr["DEF_TOP_NAME"].ToString();
                            model.report_type = int.Parse(dr["REPORT_TYPE"].ToString());
                            model.def_sheet_count = int.Parse(dr["DEF_SHEET_COUNT"].ToString());
                            model.auto_gen = int.Parse(dr["AUTO_GEN"].ToString());
                            model.public_status = int.Parse(dr["PUBLIC_STATUS"].ToString());
                            model.auto_select_gen = int.Parse(dr["AUTO_SELECT_GEN"].ToString());
                            model.mobile_save = int.Parse(dr["MOBILE_SAVE"].ToString());
                            model.remarks_edit = int.Parse(dr["REMARKS_EDIT"].ToString());
                            model.top_remarks_name1 = dr["TOP_REMARKS_NAME1"].ToString();
                            model.top_remarks_name2 = dr["TOP_REMARKS_NAME2"].ToString();
                            model.top_remarks_name3 = dr["TOP_REMARKS_NAME3"].ToString();
                            model.top_remarks_name4 = dr["TOP_REMARKS_NAME4"].ToString();
                            model.top_remarks_name5 = dr["TOP_REMARKS_NAME5"].ToString();
                            model.top_remarks_name6 = dr["TOP_REMARKS_NAME6"].ToString();
                            model.top_remarks_name7 = dr["TOP_REMARKS_NAME7"].ToString();
                            model.top_remarks_name8 = dr["TOP_REMARKS_NAME8"].ToString();
                            model.top_remarks_name9 = dr["TOP_REMARKS_NAME9"].ToString();
                            model.top_remarks_name10 = dr["TOP_REMARKS_NAME10"].ToString();
                            model.top_remarks1 = dr["TOP_REMARKS1"].ToString();
                            model.top_remarks2 = dr["TOP_REMARKS2"].ToString();
                            model.top_remarks3 = dr["TOP_REMARKS3"].ToString();
                            model.top_remarks4 = dr["TOP_REMARKS4"].ToString();
                            model.top_remarks5 = dr["TOP_REMARKS5"].ToString();
                            model.top_remarks6 = dr["TOP_REMARKS6"].ToString();
                            model.top_remarks7 = dr["TOP_REMARKS7"].ToString();
                            model.top_remarks8 = dr["TOP_REMARKS8"].ToString();
                            model.top_remarks9 = dr["TOP_REMARKS9"].ToString();
                            model.top_remarks10 = dr["TOP_REMARKS10"].ToString();
                            model.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                            model.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                            model.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                            model.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                            model.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                            model.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                            // These display names come straight from the CASE expressions built in
                            // the SELECT, with no further lookup.
                            model.report_type_name = dr["REPORT_TYPE_NAME"].ToString();
                            model.auto_gen_name = dr["AUTO_GEN_NAME"].ToString();
                            model.public_status_name = dr["PUBLIC_STATUS_NAME"].ToString();
                            model.auto_select_gen_name = dr["AUTO_SELECT_GEN_NAME"].ToString();
                            // The mobile display text is chosen in code from the value: only 0
                            // gives "no". The SQL name column is not used here.
                            model.mobile_save_name = IRResources.IRResource.YES_NO_STATE_YES;
                            if (model.mobile_save == 0)
                            {
                                model.mobile_save_name = IRResources.IRResource.YES_NO_STATE_NO;
                            }
                            model.remarks_edit_name = dr["REMARKS_EDIT_NAME"].ToString();
                            // The stored name from save time, the current mst_user name and the
                            // user ID are all passed, and GetUserNameDisplay picks which one to
                            // show.
                            model.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(dr["SYS_REGIST_USER_NAME_ORG"].ToString(), dr["SYS_REGIST_USER_NAME"].ToString(), model.sys_regist_user);
                            model.sys_update_user_name = ConMasUtility.GetUserNameDisplay(dr["SYS_UPDATE_USER_NAME_ORG"].ToString(), dr["SYS_UPDATE_USER_NAME"].ToString(), model.sys_update_user);

                            // MOBILE_REPORT_SAVE is already COALESCEd to 1 in the SQL, so this
                            // parse sees a value even for rows that never set it.
                            model.mobile_report_save = int.Parse(dr["MOBILE_REPORT_SAVE"].ToString());
                            model.mobile_report_save_name = IRResources.IRResource.YES_NO_STATE_YES;
                            if (model.mobile_report_save == 0)
                            {
                                model.mobile_report_save_name = IRResources.IRResource.YES_NO_STATE_NO;
                            }

                        }
                    }

                    // The model is returned even when no row matched. In that case every field
                    // keeps its default value.
                    return model;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// レポートドキュメント取得
        /// </summary>
        /// <param name="locale"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public rep_top GetRepTopList(int id, string locale)
        {
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();
                    StringBuilder sql = new StringBuilder();
                    sql.Clear();

                    // Same shape and mapping as GetDefTopList, read from REP_TOP, with DEF_TOP_ID
                    // added for the report's definition.
                    sql.Append(" SELECT");
                    sql.Append("  t1.REP_TOP_ID");
                    // A NULL definition ID is read as 0.
                    sql.Append(" ,COALESCE(t1.DEF_TOP_ID, 0) AS DEF_TOP_ID");
                    sql.Append(" ,t1.REP_TOP_ORG");
                    sql.Append(" ,t1.REV_NO");
                    sql.Append(" ,COALESCE(t1.REP_TOP_NAME, '..') AS REP_TOP_NAME");
                    sql.Append(" ,t1.REPORT_TYPE");
                    sql.Append(" ,t1.REP_SHEET_COUNT");
                    sql.Append(" ,t1.AUTO_GEN");
                    sql.Append(" ,t1.PUBLIC_STATUS");
                    sql.Append(" ,t1.AUTO_SELECT_GEN");
                    sql.Append(" ,t1.MOBILE_SAVE");
                    sql.Append(" ,t1.REMARKS_EDIT");
                    sql.Append(" ,t1.TOP_REMARKS_NAME1");
                    sql.Append(" ,t1.TOP_REMARKS_NAME2");
                    sql.Append(" ,t1.TOP_REMARKS_NAME3");
                    sql.Append(" ,t1.TOP_REMARKS_NAME4");
                    sql.Append(" ,t1.TOP_REMARKS_NAME5");
                    sql.Append(" ,t1.TOP_REMARKS_NAME6");
                    sql.Append(" ,t1.TOP_REMARKS_NAME7");
                    sql.Append(" ,t1.TOP_REMARKS_NAME8");
                    sql.Append(" ,t1.TOP_REMARKS_NAME9");
                    sql.Append(" ,t1.TOP_REMARKS_NAME10");
                    sql.Append(" ,t1.TOP_REMARKS1");
                    sql.Append(" ,t1.TOP_REMARKS2");
                    sql.Append(" ,t1.TOP_REMARKS3");
                    sql.Append(" ,t1.TOP_REMARKS4");
                    sql.Append(" ,t1.TOP_REMARKS5");
                    sql.Append(" ,t1.TOP_REMARKS6");
                    sql.Append(" ,t1.TOP_REMARKS7");
                    sql.Append(" ,t1.TOP_REMARKS8");
                    sql.Append(" ,t1.TOP_REMARKS9");
                    sql.Append(" ,t1.TOP_REMARKS10");
                    sql.Append(" ,t1.SYS_REGIST_TERM");
                    sql.Append(" ,t1.SYS_REGIST_USER");
                    sql.Append(" ,t1.SYS_REGIST_USER_NAME AS SYS_REGIST_USER_NAME_ORG");
                    sql.Append(" ,t1.SYS_REGIST_TIME");
                    sql.Append(" ,t1.SYS_UPDATE_TERM");
                    sql.Append(" ,t1.SYS_UPDATE_USER");
                    sql.Append(" ,t1.SYS_UPDATE_USER_NAME AS SYS_UPDATE_USER_NAME_ORG");
                    sql.Append(" ,t1.SYS_UPDATE_TIME");
                    // Reports use PublicStatusReportOptions where definitions use
                    // PublicStatusOptions.
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(PublicStatusReportOptions), "t1.public_status", false) + " as PUBLIC_STATUS_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(ReportTypeOptions), "t1.report_type", false) + " as REPORT_TYPE_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoGenOptions), "t1.auto_gen", false) + " as AUTO_GEN_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(AutoSelectGenOptions), "t1.auto_select_gen", false) + " as AUTO_SELECT_GEN_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(MobileSaveOptions), "t1.mobile_save", false) + " as MOBILE_SAVE_NAME");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(RemarksEditOptions), "t1.remarks_edit", false) + " as REMARKS_EDIT_NAME");
                    sql.Append(" ,t11.user_name as SYS_REGIST_USER_NAME");
                    sql.Append(" ,t12.user_name as SYS_UPDATE_USER_NAME");

                    sql.Append(" ,COALESCE(t1.MOBILE_REPORT_SAVE, 1) AS MOBILE_REPORT_SAVE");
                    sql.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(MobileSaveOptions), "COALESCE(t1.mobile_report_save, 1)", false) + " as MOBILE_REPORT_SAVE_NAME");

                    sql.Append(" From");
                    sql.Append("  REP_TOP t1");

                    sql.Append("  Left Join mst_user t11 On t1.sys_regist_user = t11.user_id");
                    sql.Append("  Left Join mst_user t12 On t1.sys_update_user = t12.user_id");

                    sql.Append(" WHERE t1.REP_TOP_ID = :id");

                    cmd.CommandText = sql.ToString();

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("id", id));
                    // As with definitions, a blank model is returned when the ID matches no row.
                    rep_top model = new rep_top();
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            model.rep_top_id = int.Parse(dr["REP_TOP_ID"].ToString());
                            // A report with no definition comes back with def_top_id 0, because of
                            // the COALESCE in the SELECT.
                            model.def_top_id = int.Parse(dr["DEF_TOP_ID"].ToString());
                            model.rep_top_org = int.Parse(dr["REP_TOP_ORG"].ToString());
                            model.rev_no = int.Parse(dr["REV_NO"].ToString());
                            model.rep_top_name = dr["REP_TOP_NAME"].ToString();
                            model.report_type = int.Parse(dr["REPORT_TYPE"].ToString());
                            model.rep_sheet_count = int.Parse(dr["REP_SHEET_COUNT"].ToString());
                            model.auto_gen = int.Parse(dr["AUTO_GEN"].ToString());
                            model.public_status = int.Parse(dr["PUBLIC_STATUS"].ToString());
                            model.auto_select_gen = int.Parse(dr["AUTO_SELECT_GEN"].ToString());
                            model.mobile_save = int.Parse(dr["MOBILE_SAVE"].ToString());
                            model.remarks_edit = int.Parse(dr["REMARKS_EDIT"].ToString());
                            model.top_remarks_name1 = dr["TOP_REMARKS_NAME1"].ToString();
                            model.top_remarks_name2 = dr["TOP_REMARKS_NAME2"].ToString();
                            model.top_remarks_name3 = dr["TOP_REMARKS_NAME3"].ToString();
                            model.top_remarks_name4 = dr["TOP_REMARKS_NAME4"].ToString();
                            model.top_remarks_name5 = dr["TOP_REMARKS_NAME5"].ToString();
                            model.top_remarks_name6 = dr["TOP_REMARKS_NAME6"].ToString();
                            model.top_remarks_name7 = dr["TOP_REMARKS_NAME7"].ToString();
                            model.top_remarks_name8 = dr["TOP_REMARKS_NAME8"].ToString();
                            model.top_remarks_name9 = dr["TOP_REMARKS_NAME9"].ToString();
                            model.top_remarks_name10 = dr["TOP_REMARKS_NAME10"].ToString();
                            model.top_remarks1 = dr["TOP_REMARKS1"].ToString();
                            model.top_remarks2 = dr["TOP_REMARKS2"].ToString();
                            model.top_remarks3 = dr["TOP_REMARKS3"].ToString();
                            model.top_remarks4 = dr["TOP_REMARKS4"].ToString();
                            model.top_remarks5 = dr["TOP_REMARKS5"].ToString();
                            model.top_remarks6 = dr["TOP_REMARKS6"].ToString();
                            model.top_remarks7 = dr["TOP_REMARKS7"].ToString();
                            model.top_remarks8 = dr["TOP_REMARKS8"].ToString();
                            model.top_remarks9 = dr["TOP_REMARKS9"].ToString();
                            model.top_remarks10 = dr["TOP_REMARKS10"].ToString();
                            model.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
                            model.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                            model.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                            model.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
                            model.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                            model.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                            model.report_type_name = dr["REPORT_TYPE_NAME"].ToString();
                            model.auto_gen_name = dr["AUTO_GEN_NAME"].ToString();
                            model.public_status_name = dr["PUBLIC_STATUS_NAME"].ToString();
                            model.auto_select_gen_name = dr["AUTO_SELECT_GEN_NAME"].ToString();
                            // As with definitions, the mobile display text is chosen in code: 0
                            // gives "no" and any other value gives "yes".
                            model.mobile_save_name = IRResources.IRResource.YES_NO_STATE_YES;
                            if (model.mobile_save == 0)
                            {
                                model.mobile_save_name = IRResources.IRResource.YES_NO_STATE_NO;
                            }
                            model.remarks_edit_name = dr["REMARKS_EDIT_NAME"].ToString();
                            model.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(dr["SYS_REGIST_USER_NAME_ORG"].ToString(), dr["SYS_REGIST_USER_NAME"].ToString(), model.sys_regist_user);
                            model.sys_update_user_name = ConMasUtility.GetUserNameDisplay(dr["SYS_UPDATE_USER_NAME_ORG"].ToString(), dr["SYS_UPDATE_USER_NAME"].ToString(), model.sys_update_user);

                            model.mobile_report_save = int.Parse(dr["MOBILE_REPORT_SAVE"].ToString());
                            model.mobile_report_save_name = IRResources.IRResource.YES_NO_STATE_YES;
                            if (model.mobile_report_save == 0)
                            {
                                model.mobile_report_save_name = IRResources.IRResource.YES_NO_STATE_NO;
                            }
                        }
                    }

                    // The model is returned even when no row matched, with only default values.
                    return model;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// ラベルリスト（階層表示）
        /// </summary>
        /// <param name="searchString"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public List<Label> GetLabelLevel(string searchString, LabelList.ReportMode mode)
        {
            try
            {
                // A LabelList is built per call on the same connection manager. The three library
                // modes each call a different list method.
                LabelList lablist = new LabelList(this.cm);
                // Any mode other than the three libraries returns this empty list unchanged.
                var labels = new List<Label>();
                if (mode == LabelList.ReportMode.ComLIb)
                {
                    labels = lablist.GetLabelComLibList(LabelList.LabelMode.Hierarchy, "", searchString);
                }
                else if (mode == LabelList.ReportMode.RepLIb)
                {
                    labels = lablist.GetLabelRepLibList(LabelList.LabelMode.Hierarchy, "", searchString);
                }
                else if (mode == LabelList.ReportMode.ImageLib)
                {
                    // Image labels use the general list call, with the mode passed in explicitly.
                    labels = lablist.GetLabelList(LabelList.ReportMode.ImageLib, LabelList.LabelMode.Hierarchy, "", searchString , false);
                }
                // With a search string, the result is whatever LabelList returns for that text.
                // The hierarchy mode is fixed in every branch.
                return labels;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ラベルリスト（ナビゲーション表示）
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        /// <param name="mode"></param>
        /// <param name="searchString"></param>
        /// 
        public List<Label> GetLabelNavi(string searchString, LabelList.ReportMode mode)
        {
            try
            {
                // Unlike GetLabelLevel, this also accepts the Rep, Def and DefRep modes, each
                // mapped to its own LabelList method.
                LabelList lablist = new LabelList(this.cm);
                // Modes not listed here throw instead of returning an empty list.
                if (mode == LabelList.ReportMode.Rep)
                {
                    return lablist.GetLabelRepList(LabelList.LabelMode.Navigation, "", searchString);
                }
                else if (mode == LabelList.ReportMode.Def)
                {
                    return lablist.GetLabelDefList(LabelList.LabelMode.Navigation, "", searchString);
                }
                else if (mode == LabelList.ReportMode.DefRep)
                {
                    return lablist.GetLabelDefRepList(LabelList.LabelMode.Navigation, "", searchString);
                }
                else if (mode == LabelList.ReportMode.RepLIb)
                {
                    return lablist.GetLabelRepLibList(LabelList.LabelMode.Navigation, "", searchString);
                }
                else if (mode == LabelList.ReportMode.ComLIb)
                {
                    return lablist.GetLabelComLibList(LabelList.LabelMode.Navigation, "", searchString);
                }
                else if (mode == LabelList.ReportMode.ImageLib)
                {
                    // Image labels again go through the general call, with the mode passed in
                    // explicitly and false as the last argument, as in GetLabelLevel.
                    return lablist.GetLabelList(mode, LabelList.LabelMode.Navigation, "", searchString , false);
                }
                // 未定義モード
                throw new Exception("Not Exist Type of GetLabelNavi");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 編集ドキュメント取得
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public mst_report_document GetDocumentData(int documentId, string locale)
        {
            // The model starts empty. If the document row is missing, document_id stays 0 and the
            // link queries below run for ID 0.
            mst_report_document model = new mst_report_document();
            // The table name given is mst_common_document, whatever the document's library.
            DocumentLibrary dm = new DocumentLibrary(this.cm, "mst_common_document");

            // Only the first row of the returned table is read. The call is made with fixed
            // arguments apart from the document ID.
            using (DataTable dt = dm.GetDocumentData(documentId, false, "" , false))
            {
                // When no row matches, only DefTop and RepTop are filled below, using document ID
                // 0.
                if (dt.Rows.Count > 0)
                {
                    // document_id comes from the argument, not from the row, so the link queries
                    // below use exactly the ID that was asked for.
                    model.document_id = documentId;
                    model.document_name = dt.Rows[0]["document_name"].ToString();
                    model.document_name_org = dt.Rows[0]["document_name_org"].ToString();
                    model.document_path = dt.Rows[0]["document_path"].ToString();
                    model.document_save_kbn = int.Parse(dt.Rows[0]["document_save_kbn"].ToString());
                    // Save type 0 shows "file", 2 shows "FD", and every other value shows "URL".
                    model.document_save_kbn_name = model.document_save_kbn == 0 ? IRResources.IRResource.SELECTED_SAVE_KBN_FILE : IRResources.IRResource.SELECTED_SAVE_KBN_URL;
		    if (model.document_save_kbn == 2) model.document_save_kbn_name = IRResources.IRResource.SELECTED_SAVE_KBN_FD;
                    model.document_type = dt.Rows[0]["document_type"].ToString();
                    // document_type_url starts as a copy of document_type and is not read from a
                    // separate column.
                    model.document_type_url = model.document_type;
                    model.document_mobile_save = int.Parse(dt.Rows[0]["document_mobile_save"].ToString());
                    // Mobile save 0 shows "no". Every other value shows "yes".
                    model.document_mobile_save_name = model.document_mobile_save == 0 ? IRResources.IRResource.YES_NO_STATE_NO : IRResources.IRResource.YES_NO_STATE_YES;
                    model.content_type = dt.Rows[0]["content_type"].ToString();
                    // DBNull becomes null. Otherwise the value is cast directly, so the column
                    // must come back as a DateTime.
                    model.use_end_time = dt.Rows[0]["use_end_time"] != DBNull.Value ? (DateTime?)dt.Rows[0]["use_end_time"] : null;
                    // This is a direct cast to int?, so the column must come back as an integer
                    // type when it is not NULL.
                    model.document_life_time = dt.Rows[0]["document_life_time"] != DBNull.Value ? (int?)dt.Rows[0]["document_life_time"] : null;
                    // Only the text "1" counts as true. NULL, 0 or any other value gives false,
                    // which matches the 1 or 0 written by SaveDocument.
                    model.document_manual_download = dt.Rows[0]["document_manual_download"] != DBNull.Value && dt.Rows[0]["document_manual_download"].ToString() == "1" ? true : false;
                    model.IsOtherAppOpen = dt.Rows[0]["is_other_app_open"].ToString();
                    // The stored lifetime in minutes is converted back to the screen unit.
                    model.SetLifeTimeDay();
                    // edit_status, gps_* and lock_mode are written only for common-library FD
                    // documents. For other rows they come back NULL or empty.
                    model.EditStatus = dt.Rows[0]["edit_status"] != DBNull.Value ? (int?)int.Parse(dt.Rows[0]["edit_status"].ToString()) : null;
                    model.GpsLat = dt.Rows[0]["gps_lat"].ToString();
                    model.GpsLon = dt.Rows[0]["gps_lon"].ToString();
                    model.GpsAlt = dt.Rows[0]["gps_alt"].ToString();
                    model.LockMode = dt.Rows[0]["lock_mode"] != DBNull.Value ? (int?)int.Parse(dt.Rows[0]["lock_mode"].ToString()) : null;
                    model.Remarks = dt.Rows[0]["remarks"].ToString();
                }
            }

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                // The template has two slots: {1} is the key column, renamed to top_id so one
                // reader fits both link tables, and {0} is the link table.
                sql.Append("  {1} AS top_id");
                sql.Append(" ,add_rep");
                sql.Append(" FROM");
                sql.Append("  {0}");
                sql.Append(" WHERE");
                sql.Append("   document_id = :document_id");

                cmd.Parameters.Clear();
                // The parameter is bound once and reused by both link queries, because only
                // CommandText changes between them.
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", model.document_id));

                cmd.CommandText = string.Format(sql.ToString(), "def_report_document", "def_top_id");
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // The lists are created only when the model has none, so links are always
                    // added to a list object.
                    if (model.DefTop == null) model.DefTop = new List<def_top>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each link runs a separate query for its definition or report.
                        def_top data = this.GetDefTopList(int.Parse(dr["top_id"].ToString()), locale);
                        if (data != null) model.DefTop.Add(data);
                    }
                }

                // The same template and parameter now read the report links.
                cmd.CommandText = string.Format(sql.ToString(), "rep_report_document", "rep_top_id");
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // Report links are gathered the same way as definition links, then get their
                    // add_rep flag.
                    if (model.RepTop == null) model.RepTop = new List<rep_top>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        rep_top data = this.GetRepTopList(int.Parse(dr["top_id"].ToString()), locale);
                        if (data != null)
                        {
                            // An empty or "0" add_rep means 0. Any other value means 1.
                            data.AddNew = string.IsNullOrEmpty(dr["add_rep"].ToString()) || dr["add_rep"].ToString() == "0" ? 0 : 1;
                            model.RepTop.Add(data);
                        }
                    }
                }
            }

            // The returned model holds the document fields plus both link lists, so the edit
            // screen can show and save them together.
            return model;
        }

        /// <summary>
        /// ログリスト
        /// </summary>
        /// <param name="whereInfo"></param>
        /// <param name="locale"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public PaginatedList<log_library> GetLogLibrary(log_library_where whereInfo,string userId, string locale)
        {
            try
            {
                // One command carries the filter parameters for both the count query and the page
                // query. Only CommandText changes between them.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                #region SQLパターン

                string tbl = string.Empty;
                // LogKbn "0" reads download logs. Any other value reads view logs joined to
                // rep_top, and only those rows have a report name.
                if (whereInfo.LogKbn == "0")
                {
                    tbl = "log_library_download log";
                }
                else
                {
                    tbl = "log_library_refer log LEFT JOIN rep_top top ON log.document_top_id = top.rep_top_id";
                }

                #endregion

                #region SQL条件

                StringBuilder sqlWhere = new StringBuilder();

                // Each filter below appends an AND clause and its parameter together, so the two
                // always stay in step.
                cmd.Parameters.Clear();

                // 日誌ライブラリID
                if (whereInfo.document_id > 0)
                {

                    // Zero or a negative ID means no document filter.
                    sqlWhere.Append(" AND log.document_id = :document_id");
                    cmd.Parameters.Add(DbFactory.CreateParameter("document_id", whereInfo.document_id));
                }
                // 日誌日付From
                if (whereInfo.log_dateFrom != null)
                {
                    // Both date bounds are inclusive, and each is added only when set, so either
                    // end may be left open.
                    sqlWhere.Append(" AND log.log_date >= :logDateFrom");
                    cmd.Parameters.Add(DbFactory.CreateParameter("logDateFrom", whereInfo.log_dateFrom));
                }

                // 日誌日付To
                if (whereInfo.log_dateTo != null)
                {
                    sqlWhere.Append(" AND log.log_date <= :logDateTo");
                    cmd.Parameters.Add(DbFactory.CreateParameter("logDateTo", whereInfo.log_dateTo));
                }

                // 日誌ユーザーID
                if (!string.IsNullOrEmpty(whereInfo.log_user))
                {
                    // The user ID is matched exactly, while the user name below uses a contains
                    // match.
                    sqlWhere.Append(" AND log.log_user = :log_user");
                    cmd.Parameters.Add(DbFactory.CreateParameter("log_user", whereInfo.log_user));
                }

                // 日誌ユーザー名称
                if (!string.IsNullOrEmpty(whereInfo.log_user_name))
                {
                    sqlWhere.Append(" AND log.log_user_name LIKE :log_user_name");
                    // The text is wrapped in % for a contains match. % or _ typed by the user
                    // still act as wildcards.
                    cmd.Parameters.Add(DbFactory.CreateParameter("log_user_name", string.Format("%{0}%", whereInfo.log_user_name)));
                }

                // 日誌端末名
                if (!string.IsNullOrEmpty(whereInfo.log_term))
                {
                    // The terminal ID is matched exactly. The terminal name below uses a contains
                    // match.
                    sqlWhere.Append(" AND log.log_term = :log_term");
                    cmd.Parameters.Add(DbFactory.CreateParameter("log_term", whereInfo.log_term));
                }

                // 日誌端末名称
                if (!string.IsNullOrEmpty(whereInfo.log_term_name))
                {
                    // Same contains match as the user name: the text is wrapped in % and any % or
                    // _ in it still act as wildcards.
                    sqlWhere.Append(" AND log.log_term_name LIKE :log_term_name");
                    cmd.Parameters.Add(DbFactory.CreateParameter("log_term_name", string.Format("%{0}%", whereInfo.log_term_name)));
                }

                // 日誌高度
                if (!string.IsNullOrEmpty(whereInfo.log_gps_alt))
                {
                    // This column has no alias. It stays unambiguous only because log is the sole
                    // table here that has log_gps_alt.
                    sqlWhere.Append(" AND log_gps_alt = :log_gps_alt");
                    cmd.Parameters.Add(DbFactory.CreateParameter("log_gps_alt", whereInfo.log_gps_alt));
                }

                // 日誌緯度
                if (!string.IsNullOrEmpty(whereInfo.log_gps_lat))
                {
                    // GPS latitude and longitude are compared as exact text, not as numeric
                    // ranges.
                    sqlWhere.Append(" AND log.log_gps_lat = :log_gps_lat");
                    cmd.Parameters.Add(DbFactory.CreateParameter("log_gps_lat", whereInfo.log_gps_lat));
                }

                // 日誌経度
                if (!string.IsNullOrEmpty(whereInfo.log_gps_lon))
                {
                    sqlWhere.Append(" AND log.log_gps_lon = :log_gps_lon");
                    cmd.Parameters.Add(DbFactory.CreateParameter("log_gps_lon", whereInfo.log_gps_lon));
                }

                // 日誌レポートトップ名称
                if (!string.IsNullOrEmpty(whereInfo.log_top_name) &&
                     whereInfo.LogKbn == "1")
                {
                    // top exists only in the view-log query, so this filter must stay limited to
                    // LogKbn "1".
                    sqlWhere.Append(" AND top.rep_top_name LIKE :log_top_name");
                    cmd.Parameters.Add(DbFactory.CreateParameter("log_top_name", string.Format("%{0}%", whereInfo.log_top_name)));
                }


                #endregion

                // ソート条件
                if (string.IsNullOrEmpty(whereInfo.SortColumn))
                    whereInfo.SortColumn = "log_id";

                // The defaults are written back into whereInfo, so the caller sees the sort that
                // was actually used.
                if (string.IsNullOrEmpty(whereInfo.SortDirection))
                    whereInfo.SortDirection = "ASC";

                // The sort column may contain a dot (for example log.log_date) but nothing else
                // outside word characters. An invalid value falls back to log_id, and any
                // direction other than DESC becomes ASC.
                if (!Regex.IsMatch(whereInfo.SortColumn, @"^[\w.]+$"))
                    whereInfo.SortColumn = "log_id";

                if (!string.Equals(whereInfo.SortDirection, "DESC", StringComparison.OrdinalIgnoreCase))
                    whereInfo.SortDirection = "ASC";

                // SortColumn "log_date" with SortDirection "desc" gives "ORDER BY log_date desc".
                // An accepted direction keeps the caller's casing; any other becomes "ASC".
                string sortBy = "ORDER BY " + whereInfo.SortColumn + " " + whereInfo.SortDirection;

                #region SQL

                // One template serves both queries. The count fills only {0} to {2}, so ORDER BY
                // and paging never reach it.
                StringBuilder sql = new StringBuilder();

                sql.Append(" SELECT");
                sql.Append("  {1}");
                sql.Append(" FROM");
                sql.Append("  {0}");
                sql.Append(" WHERE");
                // The placeholders are: {0} the table with its join, {1} the selected fields, {2}
                // the filters, {3} ORDER BY, {4} paging. The count query leaves {3} and {4} empty.
                sql.Append("       1=1");
                sql.Append("   {2}");
                sql.Append("   {3}");
                sql.Append("   {4}");

                #region 件数取得

                int iRecordCount = 0;
                // The count uses the same table, join and filters as the page, so the total
                // matches the rows the pages can show.
                cmd.CommandText = string.Format(sql.ToString()
                                              , new object[] { tbl, " COUNT(1) AS REC_CNT", sqlWhere.ToString(), string.Empty, string.Empty });

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // The count runs first so PaginatedList can work out the page range before the
                    // page itself is fetched.
                    iRecordCount = int.Parse(dt.Rows[0][0].ToString());
                }

                #endregion

                // PaginatedList works out FromIndex and ToIndex from the total, the page index and
                // the page size. Both values are placed in the page query below.
                PaginatedList<log_library> docs = new PaginatedList<log_library>(iRecordCount
                                             , whereInfo.PageIndex, whereInfo.PageSize);

                StringBuilder field = new StringBuilder();
                field.Clear();
                field.Append("   log.log_id"); // log_library.document_idあり。明示的に取得。
                field.Append("  ,log.document_id");
                field.Append("  ,log.log_date");
                field.Append("  ,log.log_user");
                field.Append("  ,log.log_user_name");
                field.Append("  ,log.log_term");
                field.Append("  ,log.log_term_name");
                field.Append("  ,log.log_gps_lat");
                field.Append("  ,log.log_gps_lon");
                field.Append("  ,log.log_gps_alt");
                field.Append("  ,log.sys_regist_term");
                field.Append("  ,log.sys_regist_user");
                field.Append("  ,log.sys_regist_time");
                field.Append("  ,log.sys_update_term");
                field.Append("  ,log.sys_update_user");
                field.Append("  ,log.sys_update_time");
                // Only the view-log query has the top alias, so the report columns are selected
                // from it only when LogKbn is "1".
                if (whereInfo.LogKbn == "1")
                {
                    field.Append("  ,log.document_top_id");
                    field.Append("  ,top.rep_top_name");
                }
                else
                {
                    // Download logs have no report, so blanks are selected under the same aliases.
                    // That lets the row mapping below read both kinds of log the same way.
                    field.Append("  ,'' AS document_top_id");
                    field.Append("  ,'' AS rep_top_name");
                }
                // FromIndex fills OFFSET and ToIndex fills limit. Both are ints from
                // PaginatedList, so only digits reach the SQL text.
                cmd.CommandText = string.Format(sql.ToString(), new object[] { tbl, field.ToString() , sqlWhere.ToString(), sortBy, " OFFSET " + docs.FromIndex.ToString() + " limit " + docs.ToIndex.ToString() });

                #endregion

                // The rows are mapped into a plain list first, then handed to the paginated result
                // as its data source.
                List<log_library> libs = new List<log_library>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        log_library data = new log_library();
                        // LogKbn is copied onto every row, so the view can tell download logs from
                        // view logs.
                        data.LogKbn = whereInfo.LogKbn;
                        data.log_id = int.Parse(dr["log_id"].ToString());
                        data.document_id = int.Parse(dr["document_id"].ToString());
                        // A NULL log date stays null. Any other value is cast directly to
                        // DateTime.
                        data.log_date = dr["log_date"] != DBNull.Value ? (DateTime?)dr["log_date"] : null;
                        data.log_user = dr["log_user"].ToString();
                        data.log_user_name = dr["log_user_name"].ToString();
                        data.log_term = dr["log_term"].ToString();
                        data.log_term_name = dr["log_term_name"].ToString();
                        data.log_gps_lat = dr["log_gps_lat"].ToString();
                        data.log_gps_lon = dr["log_gps_lon"].ToString();
                        data.log_gps_alt = dr["log_gps_alt"].ToString();
                        data.sys_regist_term = dr["sys_regist_term"].ToString();
                        data.sys_regist_user = dr["sys_regist_user"].ToString();
                        data.sys_regist_time = DateTime.Parse(dr["sys_regist_time"].ToString());
                        data.sys_update_term = dr["sys_update_term"].ToString();
                        data.sys_update_user = dr["sys_update_user"].ToString();
                        data.sys_update_time = DateTime.Parse(dr["sys_update_time"].ToString());
                        // For download logs both values are the empty strings selected under these
                        // aliases.
                        data.log_top_id = dr["document_top_id"].ToString();
                        data.log_top_name = dr["rep_top_name"].ToString();
                        libs.Add(data);
                    }
                }

                // The page's rows are attached to the PaginatedList that already holds the total
                // count.
                docs.SetDataSource(libs.AsQueryable());
                return docs;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ラベルライブラリ紐付
        /// </summary>
        /// <param name="docIds"></param>
        /// <param name="labels"></param>
        /// <param name="status"></param>
        /// <param name="mode"></param>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public void LinkLabel(List<string> defTopIds, List<string> labels, string status, LabelList.ReportMode mode , string userId)
        {
            // All additions or deletions for every document and label pair are made in one
            // transaction.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);

            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                // One timestamp is used for every row inserted in this call.
                DateTime now = DateTime.Now;
                string tableName = string.Empty;
                // Same mode-to-table choice as SaveDocument's labels, with every other mode
                // falling to the report table.
                if (mode == LabelList.ReportMode.ComLIb)
                {
                    tableName = "common_document_label";
                }
                else if (mode == LabelList.ReportMode.ImageLib)
                {
                    tableName = "image_document_label";
                }
                else
                {   // mode == LabelList.ReportMode.RepLIb
                    tableName = "report_document_label";
                }

                // A status other than "add" or "delete" changes nothing, and the empty transaction
                // is still committed.
                if (status == "add")
                {
                    // Adding a label first checks whether the row exists, so a pair that is
                    // already linked is skipped rather than inserted twice. Deleting a pair that
                    // does not exist has no effect.
                    string sql = "SELECT 'X' FROM  {0} WHERE DOCUMENT_ID   = :DOCUMENT_ID  AND  MST_LABEL_ID = :LabelId";
                    // The insert writes registration and update fields with the same user,
                    // terminal and time.
                    string sql2 = "INSERT INTO {0}(  DOCUMENT_ID ,MST_LABEL_ID ,SYS_REGIST_TERM ,SYS_REGIST_USER ,SYS_REGIST_TIME ,SYS_UPDATE_TERM ,SYS_UPDATE_USER ,SYS_UPDATE_TIME) VALUES (  :DOCUMENT_ID ,:LabelId ,:SYS_REGIST_TERM ,:SYS_REGIST_USER ,:SYS_REGIST_TIME ,:SYS_UPDATE_TERM ,:SYS_UPDATE_USER ,:SYS_UPDATE_TIME)";


                    // Each entry of defTopIds is bound as DOCUMENT_ID, and each is paired with
                    // every label. Two IDs and three labels give six checks.
                    foreach (string defTopId in defTopIds)
                    {
                        foreach (string label in labels)
                        {
                            cmd.Parameters.Clear();
                            // Each ID must parse as an int, or int.Parse throws and the whole call
                            // rolls back.
                            cmd.Parameters.Add(DbFactory.CreateParameter("DOCUMENT_ID", int.Parse(defTopId)));
                            // Label IDs are bound as text without parsing, unlike the document
                            // IDs.
                            cmd.Parameters.Add(DbFactory.CreateParameter("LabelId", label));
                            // CommandText is reset on each pass, because the insert below replaces
                            // it.
                            cmd.CommandText = string.Format(sql, tableName);

                            // The insert runs only when the existence check returns no row.
                            if (CommandUtility.GetDataSet(cmd).Tables[0].Rows.Count == 0)
                            {

                                // The parameter list is rebuilt for the insert, since it needs the
                                // audit fields as well as the two keys.
                                cmd.CommandText = string.Format(sql2, tableName);
                                cmd.Parameters.Clear();
                                cmd.Parameters.Add(DbFactory.CreateParameter("DOCUMENT_ID", int.Parse(defTopId)));
                                cmd.Parameters.Add(DbFactory.CreateParameter("LabelId", label));
                                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", Environment.MachineName));
                                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TIME", now));
                                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
                                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TIME", now));
                                cmd.ExecuteNonQuery();
                            }
                        }

                    }
                }
                else if (status == "delete")
                {

                    // The DELETE text is set once, because only the two key values change from one
                    // pair to the next.
                    cmd.CommandText = string.Format("DELETE FROM {0} WHERE DOCUMENT_ID   = :DOCUMENT_ID  AND  MST_LABEL_ID = :LabelId", tableName);

                    foreach (string defTopId in defTopIds)
                    {
                        foreach (string label in labels)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("DOCUMENT_ID", int.Parse(defTopId)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("LabelId", label));
                            // Each pair is deleted in its own statement. A pair with no row
                            // changes nothing.
                            cmd.ExecuteNonQuery();
                        }

                    }
                }
                // All pairs are committed together. One bad ID rolls back every pair handled
                // before it.
                tm.CommitTransaction(this.cm);

            }
            catch (Exception ex)
            {
                // The rollback covers every pair handled before the failure, then the exception is
                // rethrown.
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        ///ラベル検索（ユーザ権限あり）
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public List<Label> FindLabel(int documentId, LabelList.ReportMode mode)
        {
            try
            {
                // The document ID is passed as text in the second argument, where GetLabelLevel
                // and GetLabelNavi pass an empty string.
                LabelList lablist = new LabelList(this.cm);
                if (mode == LabelList.ReportMode.ComLIb )
                {
                    return lablist.GetLabelComLibList(LabelList.LabelMode.Navigation, documentId.ToString(), "");
                }
                else if (mode == LabelList.ReportMode.ImageLib)
                {
                    return lablist.GetLabelList(mode, LabelList.LabelMode.Navigation, documentId.ToString(), string.Empty  ,false);
                }
                else 
                {
                    // Any mode other than ComLIb and ImageLib reads report-library labels here,
                    // not only RepLIb.
                    return lablist.GetLabelRepLibList(LabelList.LabelMode.Navigation, documentId.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        ///ロール情報取得
        /// </summary>
        /// <param name="group_id"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public List<DefRoleWithGroupNamePath> FindRole(bool isDetail, int def_top_id, int group_id = -1)
        {
            try
            {
                // The command is created without a using block, and its connection comes from cm.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                // addfindString collects the optional filters appended after the fixed WHERE
                // clause.
                string addfindString = string.Empty;
                // isDetail drops groups that have no def_role row. Only the int group_id and
                // def_top_id are placed directly into the SQL text.
                if( isDetail){
                    addfindString += " AND B.GROUP_ID IS NOT NULL";
                }
                if (group_id != -1)
                {
                    // group_id is an int, so its ToString output is digits only.
                    addfindString += " AND B.GROUP_ID = " + group_id.ToString();
                }
                // The left join keeps every group whose ID is above -999. Groups with no def_role
                // row for def_top_id come back with all seven flags 0. Rows are ordered by group
                // name path.
                cmd.CommandText =
                    "SELECT "
                    + "A.GROUP_ID"
                    + ",A.GROUP_NAME_PATH"
                    + ",COALESCE(B.ROLE_DEF_READ   ,0) AS ROLE_DEF_READ"
                    + ",COALESCE(B.ROLE_DEF_UPDATE ,0) AS ROLE_DEF_UPDATE"
                    + ",COALESCE(B.ROLE_DEF_DELETE ,0) AS ROLE_DEF_DELETE"
                    + ",COALESCE(B.ROLE_REP_CREATE ,0) AS ROLE_REP_CREATE"
                    + ",COALESCE(B.ROLE_REP_READ   ,0) AS ROLE_REP_READ"
                    + ",COALESCE(B.ROLE_REP_UPDATE ,0) AS ROLE_REP_UPDATE"
                    + ",COALESCE(B.ROLE_REP_DELETE ,0) AS ROLE_REP_DELETE"
                    + " FROM "
                    + " MST_GROUP AS A"
                    + " LEFT JOIN DEF_ROLE AS B"
                    + "  ON A.GROUP_ID = B.GROUP_ID"
                    + "  AND B.DEF_TOP_ID = " + def_top_id.ToString()
                    + " WHERE A.GROUP_ID > " + (-999).ToString()
                    + addfindString
                    + " ORDER BY A.GROUP_NAME_PATH";

                // Each row becomes one DefRoleWithGroupNamePath, carrying the requested
                // def_top_id.
                List<DefRoleWithGroupNamePath> roles = new List<DefRoleWithGroupNamePath>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        DefRoleWithGroupNamePath data = new DefRoleWithGroupNamePath();
                        data.def_top_id = def_top_id;
                        // GROUP_ID comes from MST_GROUP (A), so it is never NULL, even when no
                        // role row joined.
                        data.group_id = int.Parse(dr["GROUP_ID"].ToString());
                        data.group_name_path = dr["GROUP_NAME_PATH"].ToString();
                        // Role flags are true only when the value is exactly "1". Missing rows
                        // become 0 through COALESCE.
                        data.role_def_read = dr["ROLE_DEF_READ"].ToString() == "1" ? true : false;
                        data.role_def_update = dr["ROLE_DEF_UPDATE"].ToString() == "1" ? true : false;
                        data.role_def_delete = dr["ROLE_DEF_DELETE"].ToString() == "1" ? true : false;
                        data.role_rep_create = dr["ROLE_REP_CREATE"].ToString() == "1" ? true : false;
                        data.role_rep_read = dr["ROLE_REP_READ"].ToString() == "1" ? true : false;
                        data.role_rep_update = dr["ROLE_REP_UPDATE"].ToString() == "1" ? true : false;
                        data.role_rep_delete = dr["ROLE_REP_DELETE"].ToString() == "1" ? true : false;
                        roles.Add(data);
                    }
                }
                // The list is empty when no group passes the filters, for example when isDetail is
                // set and no group has a role for the definition.
                return roles;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// ドキュメント情報取得
        /// </summary>
        /// <param name="labelId"></param>
        /// <returns></returns>
        public PaginatedList<LibraryData> GetDocument(LibraryIndexModel model, string userId, string locale)
        {
            // One command carries the filter parameters for both the count and the page. The label
            // loop at the end clears and rebinds them.
            DbCommand sqlCmd = DbFactory.CreateCommand();
            sqlCmd.Connection = this.cm.GetConnection();
            sqlCmd.Parameters.Clear();
            // The admin user ID is read once and compared with userId below, to decide whether the
            // access filters apply.
            string conmas_admin_user = ConMasUtility.GetConmasAdminUserId();
            string docTable = string.Empty;
            string labelLink = string.Empty;
            string labelTabel = string.Empty;
            string roleTable = string.Empty;
            string labelRoleTable = string.Empty;
            // Each mode fixes five names used below: the document table, the label master table,
            // the document-label link table, the document role table and the label role table.
            if (model.Mode == LabelList.ReportMode.ComLIb)
            {
                docTable = "mst_common_document";
                labelLink = "mst_label_common_document";
                labelTabel = "common_document_label";
                roleTable = "mst_common_document_role";
                labelRoleTable = "common_document_label_role";
            }
            else if (model.Mode == LabelList.ReportMode.ImageLib)
            {
                docTable = "mst_image_document";
                labelLink = "mst_label_image_document";
                labelTabel = "image_document_label";
                roleTable ="mst_image_document_role";
                labelRoleTable = "image_document_label_role";
            }
            else
            {
                // Any mode other than ComLIb and ImageLib uses the report-library tables.
                docTable = "mst_report_document";
                labelLink = "mst_label_report_document";
                labelTabel = "report_document_label";
                roleTable = "mst_report_document_role";
                labelRoleTable = "report_document_label_role";
            }

            #region SQL条件
            // Every condition is appended as " AND ...", to follow the "WHERE 1 = 1" that
            // GetListBaseQuery adds.
            string sqlWhere = string.Empty;

            // ラベル条件
            sqlWhere += this.GetLabelWhere(model.LabelID
                , userId, labelTabel);

            // ドキュメント条件

            string datetime = DateTime.Now.ToString("yyyy/MM/dd") + " 00:00:00";
            // "0" keeps documents still in use: no end time, or an end time from today's midnight
            // on. "2" keeps documents whose end time is before today. "1" and any other value add
            // no filter. The timestamp is built in this process, not taken from the request.
            if (!string.IsNullOrEmpty(model.UseEndDate))
            {
                // On any given day, "0" keeps use_end_time NULL or at or after today at 00:00:00,
                // and "2" keeps those before it.
                switch (model.UseEndDate)
                {
                    case "0":
                        sqlWhere += " AND (   A.use_end_time IS NULL";
                        sqlWhere += "      OR A.use_end_time >= TO_TIMESTAMP('" + datetime + "', 'YYYY/MM/DD HH24:MI:SS')";
                        sqlWhere += "     )";
                        break;
                    case "1":
                        break;
                    case "2":
                        sqlWhere += " AND A.use_end_time < TO_TIMESTAMP('" + datetime + "', 'YYYY/MM/DD HH24:MI:SS')";
                        break;
                }
            }

            // ドキュメント名称
            if (!string.IsNullOrWhiteSpace(model.SearchDocumentName))
            {
                // The name is trimmed and wrapped in %, for a contains match on the display name.
                sqlWhere += " AND A.document_name LIKE :document_name";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("document_name", "%" + model.SearchDocumentName.Trim() + "%"));
            }

            // モバイル表示
            if (!string.IsNullOrWhiteSpace(model.SearchMobileSave))
            {
                // Mobile save and save type are compared with the trimmed screen text, bound as a
                // parameter.
                sqlWhere += " AND A.document_mobile_save = :document_mobile_save";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("document_mobile_save", model.SearchMobileSave.Trim()));
            }

            // 保存区分
            if (!string.IsNullOrWhiteSpace(model.SearchSaveKbn))
            {
                sqlWhere += " AND A.document_save_kbn = :document_save_kbn";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("document_save_kbn", model.SearchSaveKbn.Trim()));
            }

            // 登録者
            if (!string.IsNullOrWhiteSpace(model.SearchRegistUser))
            {
                // The one parameter is used twice, so a single search text matches either the user
                // ID or the user's display name.
                sqlWhere += " AND (A.SYS_REGIST_USER LIKE :sys_regist_user";
                sqlWhere += "      OR C.USER_NAME LIKE :sys_regist_user)";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", "%" + model.SearchRegistUser.Trim() + "%"));
            }

            // 登録日時
            if (model.SearchRegistTimeFrom.HasValue)
            {
                // The From bound is rounded down to 00:00:00 and the To bound up to 23:59:59. So a
                // To date of 2024/05/01 includes everything registered that day up to 23:59:59.
                sqlWhere += " AND A.SYS_REGIST_TIME >= TO_TIMESTAMP(:sys_regist_time_fr, 'YYYY/MM/DD HH24:MI:SS')";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time_fr", model.SearchRegistTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00"));
            }
            if (model.SearchRegistTimeTo.HasValue)
            {
                sqlWhere += " AND A.SYS_REGIST_TIME <= TO_TIMESTAMP(:sys_regist_time_to, 'YYYY/MM/DD HH24:MI:SS')";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time_to", model.SearchRegistTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59"));
            }

            // 更新者
            if (!string.IsNullOrWhiteSpace(model.SearchUpdateUser))
            {
                // The same either-or match as the registrant filter, against the updater ID and
                // D's user name.
                sqlWhere += " AND (A.SYS_UPDATE_USER LIKE :sys_update_user";
                sqlWhere += "      OR D.USER_NAME LIKE :sys_update_user)";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", "%" + model.SearchUpdateUser.Trim() + "%"));
            }

            // 更新日時
            if (model.SearchUpdateTimeFrom.HasValue)
            {
                // The update-date bounds use the same day rounding as the registration bounds:
                // 00:00:00 for From and 23:59:59 for To.
                sqlWhere += " AND A.SYS_UPDATE_TIME >= TO_TIMESTAMP(:sys_update_time_fr, 'YYYY/MM/DD HH24:MI:SS')";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time_fr", model.SearchUpdateTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00"));
            }
            if (model.SearchUpdateTimeTo.HasValue)
            {
                sqlWhere += " AND A.SYS_UPDATE_TIME <= TO_TIMESTAMP(:sys_update_time_to, 'YYYY/MM/DD HH24:MI:SS')";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time_to", model.SearchUpdateTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59"));
            }

            // IRFD情報
            if (model.Mode == LabelList.ReportMode.ComLIb
                && !string.IsNullOrWhiteSpace(model.SearchIrfdText))
            {
                // Both the column and the search text are converted from full-width to half-width,
                // and ILIKE makes the match case-insensitive. So full-width and half-width input
                // match each other.
                sqlWhere += " AND convert_full2half(A.irfd_text) ILIKE :irfd_text";
                // The FD text filter applies only in the common library, where SaveIrfdHistory
                // keeps irfd_text filled.
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("irfd_text", SearchValueUtility.GetLikeSearchString(SearchValueUtility.ReplaceStringToHalfWidth(model.SearchIrfdText))));
            }

            // ライブラリ備考
            if (!string.IsNullOrWhiteSpace(model.SearchRemarks))
            {
                // The remarks filter uses the same half-width conversion and ILIKE as the FD text,
                // but applies in every mode.
                sqlWhere += " AND convert_full2half(A.remarks) ILIKE :remarks";
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("remarks", SearchValueUtility.GetLikeSearchString(SearchValueUtility.ReplaceStringToHalfWidth(model.SearchRemarks))));
            }

            // :user_id is added once and shared by every subquery that names it. It is needed by
            // the report-library filters and by the non-admin filter. It is skipped when neither
            // applies, so no unused parameter is sent.
            if (model.Mode == LabelList.ReportMode.RepLIb || conmas_admin_user != userId)
                sqlCmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

            //レポートの場合は、レポート一覧と同一の絞込条件を追加する
            if (model.Mode == LabelList.ReportMode.RepLIb)
            {
                // The report-library filters are gathered here and appended to sqlWhere in one
                // step at the end.
                StringBuilder librarySql = new StringBuilder();
                //定義体IDで検索
                if (model.SearchDefTopId != null)
                {
                    // SearchDefTopId and SearchRepTopId are nullable numbers, so their ToString
                    // output is digits only when they reach the SQL text.
                    librarySql.Append("  AND (");
                    librarySql.Append("      EXISTS (");
                    librarySql.Append("              SELECT 1 FROM def_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                AND doc.def_top_id = " + model.SearchDefTopId.ToString());
                    librarySql.Append("             )");
                    librarySql.Append("      )");
                }

                //定義体名で検索
                if (!string.IsNullOrEmpty(model.SearchDefTopName))
                {
                    // The definition name is matched with ILIKE inside two nested EXISTS clauses,
                    // so a document matches when any linked definition's name contains the text.
                    librarySql.Append("  AND (");
                    librarySql.Append("      EXISTS (");
                    librarySql.Append("              SELECT 1 FROM def_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                AND EXISTS (SELECT 1 FROM def_top dtop");
                    librarySql.Append("                            WHERE dtop.def_top_name ILIKE :def_top_name");
                    librarySql.Append("                              AND doc.def_top_id = dtop.def_top_id)");
                    librarySql.Append("             )");
                    librarySql.Append("      )");
                    // Unlike the document name, this text is wrapped in % without Trim.
                    sqlCmd.Parameters.Add(DbFactory.CreateParameter("def_top_name", "%" + model.SearchDefTopName + "%"));
                }

                //帳票IDで検索
                if (model.SearchRepTopId != null)
                {
                    // The report ID filter works like the definition ID filter, using
                    // rep_report_document.
                    librarySql.Append("  AND (");
                    librarySql.Append("      EXISTS (");
                    librarySql.Append("              SELECT 1 FROM rep_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                AND doc.rep_top_id = " + model.SearchRepTopId.ToString());
                    librarySql.Append("             )");
                    librarySql.Append("      )");
                }

                //帳票名で検索
                if (!string.IsNullOrEmpty(model.SearchRepTopName))
                {
                    librarySql.Append("  AND (");
                    librarySql.Append("      EXISTS (");
                    librarySql.Append("              SELECT 1 FROM rep_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                AND EXISTS (SELECT 1 FROM rep_top rtop");
                    librarySql.Append("                            WHERE rtop.rep_top_name ILIKE :rep_top_name");
                    librarySql.Append("                              AND doc.rep_top_id = rtop.rep_top_id)");
                    librarySql.Append("             )");
                    librarySql.Append("      )");
                    // The report name is wrapped in % without Trim, as with the definition name.
                    sqlCmd.Parameters.Add(DbFactory.CreateParameter("rep_top_name", "%" + model.SearchRepTopName + "%"));
                }

                // 定義
                if (model.ControllerName == "DefReport"
                    && !String.IsNullOrEmpty(model.TopId))
                {
                    // Reached from the definition screen. The document must be linked to this
                    // definition, and the user's groups must have a def_role row for it. int.Parse
                    // makes sure only a number reaches the SQL text, and it throws on anything
                    // else.
                    librarySql.Append("  AND (");
                    librarySql.Append("      EXISTS (");
                    librarySql.Append("              SELECT 1 FROM def_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                AND doc.def_top_id = " + int.Parse(model.TopId).ToString());
                    librarySql.Append("                AND EXISTS (");
                    librarySql.Append("                      SELECT 1 FROM def_role rl WHERE doc.def_top_id = rl.def_top_id AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                    librarySql.Append("                           )");
                    librarySql.Append("             )");
                    librarySql.Append("      )");
                }
                // 報告
                else if (model.ControllerName == "InputReport"
                         && !string.IsNullOrEmpty(model.TopId))
                {
                    // Reached from the report screen. This mirrors the definition case, using
                    // rep_report_document and rep_role.
                    librarySql.Append("  AND (");
                    librarySql.Append("      EXISTS (");
                    librarySql.Append("              SELECT 1 FROM rep_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                AND doc.rep_top_id = " + int.Parse(model.TopId).ToString());
                    librarySql.Append("                AND EXISTS (");
                    librarySql.Append("                      SELECT 1 FROM rep_role rl WHERE doc.rep_top_id = rl.rep_top_id AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                    librarySql.Append("                           )");
                    librarySql.Append("             )");
                    librarySql.Append("      )");
                }
                // その他
                else
                {
                    // When no definition or report screen is the context, a report-library
                    // document is visible in three cases: it is linked to a definition the user's
                    // groups have a def_role row for, it is linked to a report the user's groups
                    // have a rep_role row for, or it is linked to neither.
                    librarySql.Append("  AND (");
                    librarySql.Append("      EXISTS (");
                    librarySql.Append("              SELECT 1 FROM def_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                AND EXISTS (");
                    librarySql.Append("                      SELECT 1 FROM def_role rl WHERE doc.def_top_id = rl.def_top_id AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                    librarySql.Append("                           )");
                    librarySql.Append("             )");
                    librarySql.Append("   OR EXISTS (");
                    librarySql.Append("              SELECT 1 FROM rep_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                AND EXISTS (");
                    librarySql.Append("                      SELECT 1 FROM rep_role rl WHERE doc.rep_top_id = rl.rep_top_id AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                    librarySql.Append("                           )");
                    librarySql.Append("             )");
                    librarySql.Append("   OR (   NOT EXISTS (");
                    librarySql.Append("              SELECT 1 FROM def_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("                 )");
                    librarySql.Append("      AND NOT EXISTS (");
                    librarySql.Append("              SELECT 1 FROM rep_report_document doc");
                    librarySql.Append("              WHERE doc.document_id = A.document_id");
                    librarySql.Append("      )          )");
                    librarySql.Append("      )");
                }

                // Appended after the general filters. For the report library these filters apply
                // to admins as well, since they do not look at conmas_admin_user.
                sqlWhere += librarySql.ToString();
            }

            // 管理者以外のとき、かつFD配信された帳票の場合以下抽出条件を追加する
            if (conmas_admin_user != userId)
            {
                // This applies to non-admin users only. Documents with save_kbn other than 2 (NULL
                // counts as 0) use the mode's role table: the document is visible when any group
                // of the user is listed, or when the document has no role rows at all (open to
                // everyone). FD documents (save_kbn 2) use common_document_irfd_role instead and
                // need read or update set to 1. An FD document with no role rows is therefore
                // hidden from everyone except the admin.
                StringBuilder adminUserSql = new StringBuilder();
                adminUserSql.Append("  AND (");
                adminUserSql.Append("    COALESCE(A.document_save_kbn, 0) <> 2 AND (");
                adminUserSql.Append("      EXISTS (");
                adminUserSql.Append("              SELECT 1 FROM {0} rl");
                adminUserSql.Append("              WHERE A.document_id = rl.document_id");
                adminUserSql.Append("                AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                adminUserSql.Append("             )");
                adminUserSql.Append("   OR NOT EXISTS (");
                adminUserSql.Append("              SELECT 1 FROM {0} rl");
                adminUserSql.Append("              WHERE A.document_id = rl.document_id");
                adminUserSql.Append("                 )");
                adminUserSql.Append("    ) OR COALESCE(A.document_save_kbn, 0) = 2 AND (");
                adminUserSql.Append("      EXISTS (");
                adminUserSql.Append("        SELECT 1 FROM common_document_irfd_role rl");
                adminUserSql.Append("        WHERE A.document_id = rl.document_id");
                adminUserSql.Append("          AND rl.group_id  IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                adminUserSql.Append("          AND (COALESCE(rl.role_irfd_read, 0) = 1 OR COALESCE(rl.role_irfd_update, 0) = 1))");
                adminUserSql.Append("    )");
                adminUserSql.Append("     )");
                // {0} is filled with the role table for the mode. This must happen before the
                // block is appended to sqlWhere, because GetListBaseQuery later runs string.Format
                // on the whole query, and that call only knows the {0} and {1} slots.
                sqlWhere += string.Format(adminUserSql.ToString(), roleTable);
                // アクセス不可としたラベルの表示制御はシステム設定値「IREPORTER_LABEL_ROLE_MODE」に従う
                string labelRoleMode = ConMasUtility.GetMstCommonValue(this.cm, "LIBRARY", "IREPORTER_LABEL_ROLE_MODE", null);
                // Only the exact value "1" turns the label filter on. A missing setting gives null
                // and leaves it off.
                bool isLabelRoleRangeIncludeChildLabel = labelRoleMode == "1";

                if (isLabelRoleRangeIncludeChildLabel)
                {
                    // This filter applies only when IREPORTER_LABEL_ROLE_MODE is "1". A document
                    // stays visible if it has no label at all, or if at least one of its labels is
                    // readable. A label is readable when it has no role rows, or when one of its
                    // role rows names a group the user belongs to. The recursive part starts at
                    // root labels (upper_label_id IS NULL) and walks down only through readable
                    // labels. So a readable child under an unreadable parent is never reached. For
                    // example, with root R closed to the user and child C open, a document
                    // labelled only C is hidden.
                    string excludeLabel = @"
                            AND (
                                -- attached no label
                                NOT EXISTS (
                                    SELECT *
                                      FROM {document_label} AS dl
                                     WHERE dl.document_id = A.document_id
                                )
                                -- attached only readable labels
                                OR EXISTS (
                                    SELECT *
                                      FROM {document_label} AS dl
                                     WHERE dl.document_id = A.document_id
                                           -- visible label only
                                           AND EXISTS (
                                               WITH RECURSIVE descendant_label AS (
                                                   -- root
                                                   SELECT base.mst_label_id
                                                        , base.upper_label_id
                                                     FROM {mst_label_document} AS base
                                                    WHERE base.upper_label_id IS NULL
                                                          AND (
                                                              NOT EXISTS (  -- everyone can read
                                                                  SELECT *
                                                                    FROM {document_label_role}
                                                                   WHERE mst_label_id = base.mst_label_id
                                                              )
                                                              OR EXISTS (  -- this user can read
                                                                  SELECT *
                                                                    FROM {document_label_role}
                                                                   WHERE mst_label_id = base.mst_label_id
                                                                         AND EXISTS (
                                                                             SELECT *
                                                                               FROM mst_group_affiation
                                                                              WHERE group_id = {document_label_role}.group_id
                                                                                    AND user_id = :user_id
                                                                         )
                                                              )
                                                          )
                                                    UNION ALL
                                                   -- descendants
                                                   SELECT present.mst_label_id
                                                        , present.upper_label_id
                                                     FROM {mst_label_document} AS present
                                                          INNER JOIN descendant_label AS parent
                                                                  ON present.upper_label_id = parent.mst_label_id
                                                    WHERE NOT EXISTS (  -- everyone can read
                                                              SELECT *
                                                                FROM {document_label_role}
                                                               WHERE mst_label_id = present.mst_label_id
                                                          )
                                                          OR EXISTS (  -- this user can read
                                                              SELECT *
                                                                FROM {document_label_role}
                                                               WHERE mst_label_id = present.mst_label_id
                                                                     AND EXISTS (
                                                                         SELECT *
                                                                           FROM mst_group_affiation
                                                                          WHERE group_id = {document_label_role}.group_id
                                                                                AND user_id = :user_id
                                                                     )
                                                          )
                                               )
                                               SELECT *
                                                 FROM descendant_label
                                                WHERE mst_label_id = dl.mst_label_id
                                           )
                                )
                            )
                        ";
                    // The placeholders are swapped by plain text replacement rather than
                    // string.Format. This is because the SQL text holds no braces other than these
                    // three names, and string.Format would need every other brace escaped. The
                    // three table names always come from the mode branch above, never from the
                    // request.
                    sqlWhere += excludeLabel
                        .Replace("{document_label}", labelTabel)
                        .Replace("{mst_label_document}", labelLink)
                        .Replace("{document_label_role}", labelRoleTable);

                }
            }

            #endregion

            // The sort column must be one word of letters, digits or underscores; anything else
            // falls back to document_id. The direction is DESC only on an exact case-insensitive
            // match, otherwise ASC. Only checked text is ever concatenated into ORDER BY.
            string sortColumn = Regex.IsMatch(model.SortColumn ?? string.Empty, @"^\w+$") ? model.SortColumn : "document_id";
            string sortDirection = string.Equals(model.SortDirection, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            // SortColumn "document_name" with "desc" gives "A.document_name DESC". An empty or
            // rejected column gives "A.document_id ASC" or "A.document_id DESC".
            string sqlOrderBy = "A." + sortColumn + " " + sortDirection;
            // The base query keeps two string.Format slots. {0} takes the extra select columns:
            // empty for the count, the field list for the page. {1} takes the document table. Any
            // literal brace in sqlWhere would break those Format calls.
            string sqlBaseTable = this.GetListBaseQuery(sqlWhere, userId, locale, model.Mode);

            #region 件数取得

            // The total comes from the same base query and filters as the page, so both agree.
            int iCnt = 0;

            // SQL
            StringBuilder sql = new StringBuilder();

            sql.Clear();
            // The count wraps the base query as a subquery, so it counts the rows the base query
            // returns.
            sql.Append(" SELECT COUNT(1) AS RECORD_COUNT FROM");
            sql.Append(" (");
            sql.Append(sqlBaseTable);
            sql.Append(" ) t1");

            // CommandText
            sqlCmd.CommandText = string.Format(sql.ToString(), string.Empty, docTable);

            // The count runs with every filter parameter bound above, including :user_id when it
            // was added.
            using (DataTable dt = CommandUtility.GetDataSet(sqlCmd).Tables[0])
            {
                iCnt = int.Parse(dt.Rows[0][0].ToString());
            }

            #endregion

            // PaginatedList uses the total to work out FromIndex and ToIndex for the page query.
            PaginatedList<LibraryData> docs = new PaginatedList<LibraryData>(iCnt, model.PageIndex, model.PageSize);

            // SQL
            sql = new StringBuilder();
            sql.Clear();
            // Every column here starts with a comma because it follows A.DOCUMENT_ID in the base
            // query.
            sql.Append("       ,COALESCE(A.document_name, '..') AS document_name");
            sql.Append("       ,COALESCE(A.document_name_org, '') AS document_name_org");
            sql.Append("       ,COALESCE(A.document_type, '') AS document_type");
            sql.Append("       ,COALESCE(A.document_save_kbn, 0) AS document_save_kbn");
            sql.Append("       ,COALESCE(A.document_path, '') AS document_path");
            sql.Append("       ,A.use_end_time");
            sql.Append("       ,COALESCE(A.document_mobile_save, 1) AS document_mobile_save");
            sql.Append("       ,A.SYS_REGIST_TIME");
            sql.Append("       ,A.SYS_REGIST_USER");
            // C and D are the two MST_USER left joins from GetListBaseQuery, so a missing user
            // gives an empty name.
            sql.Append("       ,C.USER_NAME AS SYS_REGIST_USER_NAME");
            sql.Append("       ,A.SYS_UPDATE_TIME");
            sql.Append("       ,A.SYS_UPDATE_USER");
            sql.Append("       ,D.USER_NAME AS SYS_UPDATE_USER_NAME");
            // The extra locked column is appended only where the E join exists.
            if (model.Mode == LabelList.ReportMode.ComLIb)
            {
                // The lock flag is '1' when a document_lock row joins, whatever user holds it. The
                // join exists only for the common library, so this column must stay inside the
                // same mode check.
                sql.Append("       ,CASE COALESCE(E.user_id, '0') WHEN '0' THEN '0' ELSE '1' END AS locked");
            }

            // CommandText
            sqlCmd.CommandText = string.Format(sqlBaseTable, sql.ToString(), docTable) + " ORDER BY " + sqlOrderBy + " OFFSET " + docs.FromIndex.ToString() + " limit " + docs.ToIndex.ToString();

            #region ドキュメント情報取得

            // Rows are mapped into a plain list, labels are added to it, and it then becomes the
            // page's data source.
            List<LibraryData> libs = new List<LibraryData>();

            // This query returns at most the one page chosen by OFFSET and limit.
            using (DataTable dt = CommandUtility.GetDataSet(sqlCmd).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    LibraryData data = new LibraryData();
                    // The column is read as "document_id". Name lookup on a DataRow ignores case,
                    // so it finds A.DOCUMENT_ID.
                    data.document_id = int.Parse(dr["document_id"].ToString());
                    data.document_name = dr["document_name"].ToString();
                    data.document_name_org = dr["document_name_org"].ToString();
                    data.document_type = dr["document_type"].ToString();
                    data.document_save_kbn = int.Parse(dr["document_save_kbn"].ToString());
                    // Save type 1 shows "URL", 2 shows "FD", and 0 or any other value shows
                    // "file". GetDocumentData instead shows "URL" for values other than 0 and 2.
                    data.document_save_kbn_name = IRResources.IRResource.SELECTED_SAVE_KBN_FILE;
                    if (data.document_save_kbn == 1)
                        data.document_save_kbn_name = IRResources.IRResource.SELECTED_SAVE_KBN_URL;
                    if (data.document_save_kbn == 2)
                        data.document_save_kbn_name = IRResources.IRResource.SELECTED_SAVE_KBN_FD;
                    data.document_mobile_save = int.Parse(dr["document_mobile_save"].ToString());
                    // Mobile save 0 shows "not available" and every other value shows "available".
                    // A NULL column was already turned into 1 by the SQL.
                    data.document_mobile_save_name = IRResources.IRResource.SELECTED_AVAILABLE_YES;
                    if (data.document_mobile_save == 0)
                        data.document_mobile_save_name = IRResources.IRResource.SELECTED_AVAILABLE_NO;
                    // A NULL end time stays null. Any other value is cast directly to DateTime.
                    data.use_end_time = dr["use_end_time"] != DBNull.Value ? (DateTime?)dr["use_end_time"] : null;
                    data.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
                    data.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
                    // Unlike GetDefTopList, the registrant and updater names here are the current
                    // mst_user names, used as they are.
                    data.sys_regist_user_name = dr["SYS_REGIST_USER_NAME"].ToString();
                    data.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
                    data.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
                    data.sys_update_user_name = dr["SYS_UPDATE_USER_NAME"].ToString();
                    if (model.Mode == LabelList.ReportMode.ComLIb)
                    {
                        // The lock flag is read only for the common library, where the locked
                        // column exists.
                        data.IsLocked = dr["LOCKED"].ToString() == "1";
                    }
                    libs.Add(data);
                }
            }

            // Labels are read with one query per listed document. {1} is the document-label link
            // table and {0} is the label master table, ordered by display number.
            StringBuilder labelSql = new StringBuilder();
            // B.* brings every label master column, and the mapping below reads them by name.
            labelSql.Append(" SELECT B.*");
            labelSql.Append(" FROM  {1}     AS A");
            labelSql.Append("      ,{0} AS B");
            labelSql.Append(" WHERE A.MST_LABEL_ID = B.MST_LABEL_ID");
            labelSql.Append("   AND A.DOCUMENT_ID   = :DOCUMENT_ID");
            // DIPLAY_NUMBER is the column name as it stands, used both here and in the mapping
            // below.
            labelSql.Append(" ORDER BY B.DIPLAY_NUMBER");

            // {0} takes labelLink and {1} takes labelTabel, so B is the label master and A is the
            // link table.
            sqlCmd.CommandText = string.Format(labelSql.ToString(), labelLink, labelTabel);
            foreach (LibraryData lib in libs)
            {
                // CommandText
                DbParameter param = DbFactory.CreateParameter("DOCUMENT_ID", lib.document_id);
                sqlCmd.Parameters.Clear();
                sqlCmd.Parameters.Add(param);
                using (DataTable dt = CommandUtility.GetDataSet(sqlCmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        mst_label_def label = new mst_label_def();
                        label.mst_label_id = int.Parse(dr["MST_LABEL_ID"].ToString());
                        // A NULL parent becomes Common.PATH_ROOT and a NULL icon becomes
                        // Common.LABEL_NOT_ICON, so callers never see NULL in these ints.
                        label.upper_label_id = dr["UPPER_LABEL_ID"] == DBNull.Value ? Common.PATH_ROOT : int.Parse(dr["UPPER_LABEL_ID"].ToString());
                        label.label_name = dr["LABEL_NAME"].ToString();
                        label.label_id_path = dr["LABEL_ID_PATH"].ToString();
                        label.label_name_path = dr["LABEL_NAME_PATH"].ToString();
                        label.label_icon_id = dr["LABEL_ICON_ID"] == DBNull.Value ? Common.LABEL_NOT_ICON : int.Parse(dr["LABEL_ICON_ID"].ToString());
                        label.label_back_color = dr["LABEL_BACK_COLOR"].ToString();
                        label.label_fore_color = dr["LABEL_FORE_COLOR"].ToString();
                        label.label_remarks = dr["LABEL_REMARKS"].ToString();
                        // The display number is parsed from text, so NULL here would throw.
                        label.diplay_number = int.Parse(dr["DIPLAY_NUMBER"].ToString());
                        lib.labels.Add(label);
                    }
                }
            }
            #endregion

            // The page's rows, each with its labels, are attached to the PaginatedList holding the
            // total count.
            docs.SetDataSource(libs.AsQueryable());
            return docs;
        }

        /// <summary>
        /// 履歴用定義体取得
        /// </summary>
        /// <param name="defTopId"></param>
        /// <param name="userId"></param>
        /// <param name="locale"></param>
        /// <param name="isDeleted"></param>
        /// <returns></returns>
        public List<def_top> GetDefHistoryList(int defTopId, string userId, string locale, bool isDeleted = false)
        {
            try
            {
                // The list is empty when no revision passes the filters.
                List<def_top> defTopList = new List<def_top>();

                // The command is created without a using block, and its connection comes from cm.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("  top.def_top_id");
                sql.Append(" ,top.def_top_name");
                sql.Append(" ,top.def_top_org");
                sql.Append(" ,top.rev_no");
                // The public status name is looked up in mst_common for the given locale rather
                // than built from an enum, unlike GetDefTopList.
                sql.Append(" ,com.com_name AS public_status_name");
                sql.Append(" ,top.sys_regist_time");
                sql.Append(" ,top.sys_regist_user");
                sql.Append(" ,top.sys_regist_user_name AS sys_regist_user_name_org");
                sql.Append(" ,userR.user_name AS sys_regist_user_name");
                sql.Append(" ,top.sys_update_time");
                sql.Append(" ,top.sys_update_user");
                sql.Append(" ,top.sys_update_user_name AS sys_update_user_name_org");
                sql.Append(" ,userU.user_name AS sys_update_user_name");
                sql.Append(" ,top.public_status");
                sql.Append(" ,top.deleted");
                sql.Append(" FROM");
                sql.Append("  def_top top");
                sql.Append("          LEFT JOIN mst_user userR ON top.sys_regist_user = userR.user_id");
                sql.Append("          LEFT JOIN mst_user userU ON top.sys_update_user = userU.user_id");
                // TO_CHAR with 'fm9' turns the status into text without padding, so a single-digit
                // status such as 3 gives '3' and matches com_value.
                sql.Append("          LEFT JOIN mst_common com ON TO_CHAR(top.public_status, 'fm9') = com.com_value");
                sql.Append("                                  AND com.com_key = 'PUBLIC_STATUS'");
                // The locale is always bound, so the status name follows the caller's language. No
                // match leaves the name empty.
                sql.Append("                                  AND com.com_locale = :locale");
                sql.Append(" WHERE");
                // All revisions that share this definition's original ID are listed in revision
                // order.
                sql.Append("      top.def_top_org IN (SELECT def_top_org FROM def_top WHERE def_top_id = :def_top_id)");
                // An empty userId skips both the role filter and its parameter, so every revision
                // of the family is returned.
                if (!string.IsNullOrEmpty(userId))
                {
                    sql.Append("  AND top.def_top_id IN (");
                    sql.Append("                         SELECT");
                    sql.Append("                          def_top_id");
                    sql.Append("                         FROM def_role");
                    sql.Append("                         WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
                    // With a user, only revisions where one of the user's groups has read
                    // permission above 0 are kept. An empty user means no permission filter.
                    sql.Append("                         GROUP BY def_top_id HAVING MAX(role_def_read) > 0");
                    sql.Append("                       )");
                }
                // Deleted revisions are left out unless isDeleted is true.
                if (!isDeleted)
                {
                    sql.Append("  AND top.deleted = 0");
                }
                // Rows are ordered by revision number, then by ID for rows that share a revision
                // number.
                sql.Append(" ORDER BY");
                sql.Append("  top.rev_no");
                sql.Append(" ,top.def_top_id");

                cmd.CommandText = sql.ToString();
                cmd.Parameters.Clear();
                // def_top_id and locale are always bound. user_id is bound only when the role
                // filter was added.
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                if (!string.IsNullOrEmpty(userId))
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("locale", locale));

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        def_top data = new def_top();
                        data.def_top_id = int.Parse(dr["def_top_id"].ToString());
                        data.def_top_name = dr["def_top_name"].ToString();
                        // A missing original ID means the row is its own original. A missing
                        // revision number is read as 1.
                        data.def_top_org = dr["def_top_org"] != DBNull.Value ? int.Parse(dr["def_top_org"].ToString()) : data.def_top_id;
                        data.rev_no = dr["rev_no"] != DBNull.Value ? int.Parse(dr["rev_no"].ToString()) : 1;
                        // The name is empty when no mst_common row matched the status and locale.
                        data.public_status_name = dr["public_status_name"].ToString();
                        data.sys_regist_time = DateTime.Parse(dr["sys_regist_time"].ToString());
                        data.sys_regist_user = dr["sys_regist_user"].ToString();
                        data.sys_regist_user_name = ConMasUtility.GetUserNameDisplay(dr["sys_regist_user_name_org"].ToString(), dr["sys_regist_user_name"].ToString(), data.sys_regist_user);
                        data.sys_update_time = DateTime.Parse(dr["sys_update_time"].ToString());
                        data.sys_update_user = dr["sys_update_user"].ToString();
                        data.sys_update_user_name = ConMasUtility.GetUserNameDisplay(dr["sys_update_user_name_org"].ToString(), dr["sys_update_user_name"].ToString(), data.sys_update_user);
                        // A NULL public status or deleted flag is read as 0.
                        data.public_status = dr["public_status"] != DBNull.Value ? int.Parse(dr["public_status"].ToString()) : 0;
                        data.deleted = dr["deleted"] != DBNull.Value ? int.Parse(dr["deleted"].ToString()) : 0;
                        defTopList.Add(data);
                    }
                }

                // Each revision is returned once, in the order given by ORDER BY.
                return defTopList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //select
        public string GetLabelWhere(string labelId, string userId, string labelTabel)
        {
            try
            {
                // The result is built up in this string and is empty unless one of the label cases
                // below matches.
                string where = string.Empty;
                StringBuilder sql = new StringBuilder();

                sql.Clear();
                // Empty or "All" adds no label filter. "NoLabel" keeps documents with no label
                // rows. Any other value must parse as an int, or int.Parse throws; that parse is
                // what keeps the text numeric inside the SQL.
                if (string.IsNullOrEmpty(labelId) || labelId == "All")
                {
                    // 全て選択
                }
                else if (labelId == "NoLabel")
                {
                    // ラベルが0件選択
                    sql.Clear();

                    sql.Append(" AND NOT EXISTS");
                    sql.Append("     (");
                    sql.Append("       SELECT 1 FROM {0} B");
                    sql.Append("       WHERE A.DOCUMENT_ID = B.DOCUMENT_ID");
                    sql.Append("     )");

                    where += string.Format(sql.ToString(), labelTabel);
                }
                else
                {
                    sql.Clear();

                    sql.Append(" AND EXISTS");
                    sql.Append("     (");
                    sql.Append("       SELECT 1 FROM {0} B");
                    sql.Append("       WHERE A.DOCUMENT_ID = B.DOCUMENT_ID");
                    // For labelId "12" this adds "AND B.MST_LABEL_ID = 12".
                    sql.Append("       AND   B.MST_LABEL_ID = " + int.Parse(labelId).ToString());
                    sql.Append("     )");

                    where += string.Format(sql.ToString(), labelTabel);
                }

                // The result is "" for no filter, so callers can append it without checking. {0}
                // is already filled here, so no placeholder reaches GetListBaseQuery's later
                // string.Format.
                return where;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //select
        public string GetListBaseQuery(string sqlWhere, string userId, string locale, LabelList.ReportMode mode)
        {
            try
            {
                // The builder returns a template, not runnable SQL. Callers fill {0} and {1} with
                // string.Format.
                StringBuilder sql = new StringBuilder();
                sql.Clear();
                sql.Append(" SELECT");
                // A.DOCUMENT_ID is always selected. Any extra columns go into {0} right after it,
                // and each must start with a comma.
                sql.Append("        A.DOCUMENT_ID");
                sql.Append("        {0}");
                sql.Append(" FROM  {1} A");
                sql.Append("         LEFT JOIN MST_USER C ON A.SYS_REGIST_USER = C.USER_ID");
                sql.Append("         LEFT JOIN MST_USER D ON A.SYS_UPDATE_USER = D.USER_ID");
                // The document_lock join is added only in the common library. Columns that read E
                // must stay under the same mode check.
                if (mode == LabelList.ReportMode.ComLIb)
                {
                    sql.Append("         LEFT JOIN document_lock E ON A.document_id = E.document_id");
                }
                // "WHERE 1 = 1" lets each condition in sqlWhere start with AND.
                sql.Append(" WHERE 1 = 1");
                // sqlWhere is appended as it is, so it must already have its own placeholders
                // filled.
                sql.Append(sqlWhere);

                return sql.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ライブラリ権限情報取得
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        public List<mst_group> GetLibraryRole(int documentId, LabelList.ReportMode mode)
        {
            try
            {
                // The command is created without a using block, and its connection comes from cm.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                //もともと、OUTER JOIN　を複数つかったSELECT文にするが、パフォーマンス悪化のためやめた。
                //権限区分のテーブル区分
                string roleTableName = "mst_common_document_role";
                // The report and image tables are chosen apart; other modes read the common role
                // table.
                if (mode == LabelList.ReportMode.RepLIb)
                {
                    roleTableName = "mst_report_document_role";
                }
                else if (mode == LabelList.ReportMode.ImageLib)
                {
                    roleTableName = "mst_image_document_role";
                }

                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("  mst.group_id");
                sql.Append(" ,mst.group_name");
                sql.Append(" ,mst.group_id_path");
                sql.Append(" ,mst.group_name_path");
                // A group is marked as having access when the document has no role rows at all, or
                // when the group has one. Group -999 is excluded on both sides.
                sql.Append(" ,CASE WHEN role.group_id IS NULL THEN 0 ELSE 1 END AS DOCUMENT_ROLE");
                sql.Append(" FROM");
                // The inner query lists groups with access. The left join keeps every group and
                // turns a missing match into DOCUMENT_ROLE 0.
                sql.Append("  mst_group mst LEFT JOIN (");
                sql.Append("                               SELECT grp.group_id");
                sql.Append("                               FROM mst_group grp");
                sql.Append("                               WHERE");
                sql.Append("                                  1=1");
                sql.Append("                               AND (");
                sql.Append("                                      NOT EXISTS");
                sql.Append("                                      (");
                sql.Append("                                       SELECT 1 FROM {0} rl");
                sql.Append("                                       WHERE rl.document_id = :document_id");
                sql.Append("                                      )");
                sql.Append("                                   OR EXISTS");
                sql.Append("                                      (");
                sql.Append("                                       SELECT 1 FROM {0} rl");
                sql.Append("                                       WHERE rl.document_id = :document_id");
                sql.Append("                                       ANd rl.group_id = grp.group_id");
                sql.Append("                                      )");
                sql.Append("                                   )");
                sql.Append("                               AND grp.group_id <> -999 ");
                sql.Append("                              ) role ON mst.group_id = role.group_id");
                sql.Append(" WHERE mst.group_id <> -999 ");
                sql.Append(" ORDER BY mst.group_name_path, mst.group_id ");

                // {0} appears twice in the template, and both places get the same role table.
                cmd.CommandText = string.Format(sql.ToString(), roleTableName);

                cmd.Parameters.Clear();
                // The one :document_id parameter serves both subqueries that name it.
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                List<mst_group> mstGroup = new List<mst_group>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        mst_group data = new mst_group();
                        data.group_id = int.Parse(dr["group_id"].ToString());
                        data.group_name = dr["group_name"].ToString();
                        data.group_id_path = dr["group_id_path"].ToString();
                        data.group_name_path = dr["group_name_path"].ToString();
                        // DOCUMENT_ROLE "0" gives false and "1" gives true, which is how the role
                        // screen marks each group.
                        data.IsReferRole = (dr["DOCUMENT_ROLE"].ToString() == "0" ? false : true);
                        mstGroup.Add(data);
                    }
                }

                // Every group other than -999 appears once, ordered by name path and then ID.
                return mstGroup;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists every group with the FD read and edit flags it holds for one document. The FD role
        /// rows are read once and matched to the groups in memory. Groups without a row get both
        /// flags false. Unlike GetLibraryFdRolePage, no filter text and no paging is passed.
        /// </summary>
        public List<mst_group> GetLibraryFdRole(int documentId)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();

                // The document's FD role rows are loaded once, before the group query, and
                // searched for each group below.
                var documentRoles = CommonDocumentIrfdRoleManager.SelectByDocumentId(cmd, documentId);
                // Only the group name and name path are requested as extra fields. The sort is by
                // name path, then by ID.
                var groups = MstGroupManager.Select(cmd, null, null
                    , outputFields: new[] { MstGroupManager.FieldName.GroupName, MstGroupManager.FieldName.GroupNamePath }
                    , sort: $"{MstGroupManager.FieldName.GroupNamePath}, {MstGroupManager.FieldName.GroupId}"
                );
                // Each group becomes one mst_group, so the result has exactly as many entries as
                // the group query returned.
                return groups.Select(group =>
                {
                    // SingleOrDefault throws if a group has more than one FD role row for the
                    // document.
                    var docRole = documentRoles.SingleOrDefault(r => r.GroupId == group.GroupId);
                    // A flag is true only when the stored value is exactly 1. A NULL flag counts
                    // as false.
                    return new mst_group
                    {
                        group_id = group.GroupId,
                        group_name = group.GroupName,
                        group_name_path = group.GroupNamePath,
                        IsReferRole = docRole != null && docRole.RoleIrfdRead.HasValue && docRole.RoleIrfdRead.Value == 1,
                        IsEditRole = docRole != null && docRole.RoleIrfdUpdate.HasValue && docRole.RoleIrfdUpdate.Value == 1,
                    };
                }).ToList();
            }
        }

        /// <summary>
        /// ライブラリ権限情報取得page
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public PaginatedList<mst_group> GetLibraryRolePage(int documentId, LabelList.ReportMode mode,PageIndexModel pageData, GropuSearchModel groupSearchData)
        {
            // The command, with its parameters, is shared by the count and the page query and
            // disposed after both.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                //権限区分のテーブル区分
                string roleTableName = "mst_common_document_role";
                // The common role table is the default, so every mode other than RepLIb and
                // ImageLib reads it.
                if (mode == LabelList.ReportMode.RepLIb)
                {
                    roleTableName = "mst_report_document_role";
                }
                else
                {
                    if (mode == LabelList.ReportMode.ImageLib)
                    {
                        roleTableName = "mst_image_document_role";
                    }
                }

                // whereGroup starts empty and is appended into slot {2} of the base query.
                string whereGroup = string.Empty;
                cmd.Parameters.Clear();
                // The filter parameters are added before document_id. The count and page queries
                // share the same parameter list, and only CommandText changes between them.
                if (groupSearchData.GroupId != null)
                {
                    whereGroup += " AND mst.group_id = :group_id";
                    cmd.Parameters.Add(DbFactory.CreateParameter("group_id", groupSearchData.GroupId));
                }

                if (!string.IsNullOrWhiteSpace(groupSearchData.GroupName))
                {
                    whereGroup += " AND mst.group_name_path ILIKE :group_name";
                    // The group name is escaped and matched with ILIKE. Whether wildcards are
                    // added depends on EscapeLikeString with false, which is not shown.
                    var group_name = ConMasUtility.EscapeLikeString(groupSearchData.GroupName, false);
                    cmd.Parameters.Add(DbFactory.CreateParameter("group_name", group_name));
                }

                // The base template is built once and formatted twice: first for the count, then
                // for the page.
                string sql = this.BuildLibraryRoleBaseQuery();
                // For the count, {1} is COUNT and {3} is empty, so paging does not affect the
                // total.
                cmd.CommandText = string.Format(sql, roleTableName, " COUNT(1) AS RECORD_COUNT", whereGroup, string.Empty);

                int iRecordCount = 0;
                // document_id is added after the filter parameters. It is the last parameter, and
                // both queries use it.
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    iRecordCount = int.Parse(dt.Rows[0][0].ToString());
                }
                // PaginatedList works out FromIndex and ToIndex from the total, the page index and
                // the page size.
                PaginatedList<mst_group> mstGroups = new PaginatedList<mst_group>(iRecordCount, pageData.PageIndex, pageData.PageSize);

                // The page query fills {1} with the field list and {3} with ORDER BY and paging.
                // FromIndex and ToIndex are ints, so only digits are added.
                cmd.CommandText = string.Format(sql
                    , roleTableName
                    , this.BuilLibraryRoleFieldQuery()
                    , whereGroup
                    , " ORDER BY mst.group_name_path, mst.group_id OFFSET " + mstGroups.FromIndex.ToString() + " LIMIT " + mstGroups.ToIndex.ToString());

                // SetLibraryrRole maps the page rows, reading the master_role alias that the field
                // list defines.
                List<mst_group> mstGroup = this.SetLibraryrRole(CommandUtility.GetDataSet(cmd).Tables[0]);
                mstGroups.SetDataSource(mstGroup.AsQueryable());
                return mstGroups;
            }
        }
        /// <summary>
        /// 権限情報 取得SQL作成ベース
        /// </summary>
        /// <returns></returns>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// 2010/12/16 マスター権限を表示するため仕様を変更
        /// </history>
        private string BuildLibraryRoleBaseQuery()
        {
            // The same access query as GetLibraryRole, with the select list, extra filters and
            // ORDER BY left as slots {1}, {2} and {3}. {0} is the role table and appears twice.
            StringBuilder sql = new StringBuilder();
            sql.Append(" SELECT");
            sql.Append(" {1}");
            sql.Append(" FROM");
            sql.Append("  mst_group mst LEFT JOIN (");
            sql.Append("                               SELECT grp.group_id");
            sql.Append("                               FROM mst_group grp");
            sql.Append("                               WHERE");
            sql.Append("                                  1=1");
            sql.Append("                               AND (");
            sql.Append("                                      NOT EXISTS");
            sql.Append("                                      (");
            sql.Append("                                       SELECT 1 FROM {0} rl");
            sql.Append("                                       WHERE rl.document_id = :document_id");
            sql.Append("                                      )");
            sql.Append("                                   OR EXISTS");
            sql.Append("                                      (");
            sql.Append("                                       SELECT 1 FROM {0} rl");
            sql.Append("                                       WHERE rl.document_id = :document_id");
            sql.Append("                                       ANd rl.group_id = grp.group_id");
            sql.Append("                                      )");
            sql.Append("                                   )");
            sql.Append("                               AND grp.group_id <> -999 ");
            sql.Append("                              ) role ON mst.group_id = role.group_id");
            sql.Append(" WHERE mst.group_id <> -999 ");
            // {2} is for extra filters and {3} is for ORDER BY and paging. For the count, {1} is
            // COUNT and {3} is empty.
            sql.Append(" {2}");
            sql.Append(" {3}");

            return sql.ToString();
        }
        /// <summary>
        /// 権限情報 SQL作成フィールド
        /// </summary>
        /// <returns></returns>
        private string BuilLibraryRoleFieldQuery()
        {
            // The field list follows the same shape as GetLibraryRole's SELECT, except that the
            // access column is named master_role.
            StringBuilder field = new StringBuilder();
            field.Append("  mst.group_id");
            field.Append(" ,mst.group_name");
            field.Append(" ,mst.group_id_path");
            field.Append(" ,mst.group_name_path");
            // The alias master_role is what SetLibraryrRole reads, so the two must stay matched.
            field.Append(" ,CASE WHEN role.group_id IS NULL THEN 0 ELSE 1 END AS master_role");
            return field.ToString();
        }
        /// <summary>
        /// 権限情報 SQL Inport権限情報リストに詰め
        /// </summary>
        /// <returns></returns>
        private List<mst_group> SetLibraryrRole(DataTable dt)
        {
            // Each row becomes one mst_group. An empty table gives an empty list.
            List<mst_group> mstGroup = new List<mst_group>();
            foreach (DataRow dr in dt.Rows)
            {
                mst_group data = new mst_group();
                data.group_id = int.Parse(dr["group_id"].ToString());
                data.group_name = dr["group_name"].ToString();
                data.group_id_path = dr["group_id_path"].ToString();
                data.group_name_path = dr["group_name_path"].ToString();
                // master_role "0" gives false, and any other value gives true.
                data.IsReferRole = (dr["master_role"].ToString() == "0" ? false : true);
                mstGroup.Add(data);
            }
            return mstGroup;
        }

        /// <summary>
        ///  IsLibraryRoleNone
        /// </summary>
        /// <param name="docInfo"></param>
        /// <param name="labels"></param>
        /// <param name="mode"></param>
        /// <history>
        /// 2010/06/03 IREPORTER11 レポートロジック
        /// </history>
        public bool IsLibraryRoleNone(int documentId, LabelList.ReportMode mode)
        {
            try
            {
                // retVal starts true and becomes false only when the count below is above zero.
                bool retVal = true;
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                //登録テーブル名
                string tableName = "mst_common_document_role";
                // The common role table is the default, so every mode other than RepLIb and
                // ImageLib checks it.
                if (mode == LabelList.ReportMode.RepLIb)
                {
                    tableName = "mst_report_document_role";
                }
                else if (mode == LabelList.ReportMode.ImageLib)
                {
                    tableName = "mst_image_document_role";
                }

                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("  COUNT(1) AS REC_CNT");
                sql.Append(" FROM");
                sql.Append("  {0}");
                sql.Append(" WHERE document_id = :document_id ");

                // {0} is filled with one of the three fixed table names above.
                cmd.CommandText = string.Format(sql.ToString(), tableName);

                cmd.Parameters.Clear();
                // Only the document ID is bound, and COUNT always returns exactly one row.
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {

                    // The result is true (everyone has access) only when the document has no role
                    // rows in the mode's table.
                    if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                        retVal = false;
                }
                // True matches what SaveLibraryRoleNoneTran writes when isRoleNone is set: no role
                // rows at all.
                return retVal;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// FD配信ライブラリ権限情報取得
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        public PaginatedList<mst_group> GetLibraryFdRolePage(int documentId, PageIndexModel pageData, GropuSearchModel groupSearchData)
        {
            // The command is shared by the count, the FD role read and the page query.
            using(DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                // Group -999 is always excluded. It is passed as a parameter because the filter
                // text goes through MstGroupManager.
                string whereGroup = "group_id <> :admin_group_id";
                var conditionParameters = new Dictionary<string, object>
                {
                    { "admin_group_id", -999 },
                };
                if(groupSearchData.GroupId != null)
                {
                    whereGroup += " AND group_id = :search_group_id";
                    conditionParameters.Add("search_group_id", groupSearchData.GroupId);
                }
                if(!string.IsNullOrWhiteSpace(groupSearchData.GroupName))
                {
                    whereGroup += " AND group_name_path ILIKE :group_name";
                    var groupName = ConMasUtility.EscapeLikeString(groupSearchData.GroupName, false);
                    conditionParameters.Add("group_name", groupName);
                }

                // The total uses the same filter and parameters as the page query below, so the
                // page range is worked out from a matching count.
                var recordCount = MstGroupManager.Count(cmd, whereGroup, conditionParameters);
                var mstGroups = new PaginatedList<mst_group>(recordCount, pageData.PageIndex, pageData.PageSize);
                // Only this document's FD role rows are loaded, and they are matched to the page's
                // groups in memory.
                var documentRoles = CommonDocumentIrfdRoleManager.SelectByDocumentId(cmd, documentId);
                // Only the page's groups are fetched, with FromIndex as the offset and ToIndex as
                // the limit.
                var groups = MstGroupManager.Select(cmd, whereGroup, conditionParameters
                    , outputFields: new[] { MstGroupManager.FieldName.GroupName, MstGroupManager.FieldName.GroupNamePath }
                    , sort: $"{MstGroupManager.FieldName.GroupNamePath}, {MstGroupManager.FieldName.GroupId}"
                    , offset: mstGroups.FromIndex, limit: mstGroups.ToIndex
                );
                var groupList = groups.Select(group =>
                {
                    // This is the same per-group match as GetLibraryFdRole, applied only to this
                    // page's groups.
                    var docRole = documentRoles.SingleOrDefault(r => r.GroupId == group.GroupId);
                    return new mst_group
                    {
                        group_id = group.GroupId,
                        group_name = group.GroupName,
                        group_name_path = group.GroupNamePath,
                        IsReferRole = docRole != null && docRole.RoleIrfdRead.HasValue && docRole.RoleIrfdRead.Value == 1,
                        IsEditRole = docRole != null && docRole.RoleIrfdUpdate.HasValue && docRole.RoleIrfdUpdate.Value == 1,
                    };
                }).ToList();

                // The page's groups are attached to the PaginatedList holding the filtered total.
                mstGroups.SetDataSource(groupList.AsQueryable());
                return mstGroups;
            }
        }

        /// <summary>
        /// FD配信ドキュメントに更新権限があるか判定する
        /// </summary>
        /// <param name="documentId">ドキュメントID</param>
        /// <param name="userId">ユーザID</param>
        /// <returns>更新権限があればtrue、そうでなければfalse</returns>
        /// <history>
        /// 2010/12/19 #3196 #3279 新規作成
        /// </history>
        public bool HasFdEditRole(int documentId, string userId)
        {
            // The admin always has FD edit permission, without any database lookup.
            var adminUserId = ConMasUtility.GetConmasAdminUserId();
            // The admin check comes first, so the admin needs no FD role row.
            if (userId == adminUserId)
                return true;

            // The command is disposed after the single select below.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                // The filter names the table common_document_irfd_role directly, so it relies on
                // CommonDocumentIrfdRoleManager.Select querying that table under its own name. A
                // user gets a role row when any group the user belongs to has one for this
                // document.
                string where = @"
                    EXISTS
                    (
                        SELECT group_id FROM mst_group_affiation ga
                        WHERE ga.group_id = common_document_irfd_role.group_id
                          AND ga.user_id = :user_id
                    )
                    AND document_id = :document_id";
                // Only the user and document IDs are bound. The filter text above is fixed.
                var roles = CommonDocumentIrfdRoleManager.Select(cmd, where, new Dictionary<string, object>
                {
                    {"user_id" , userId},
                    {"document_id" , documentId},
                });
                // A user with read only, or with no role row for the document, gets false.
                return roles.Any(r => r.RoleIrfdUpdate.HasValue && r.RoleIrfdUpdate.Value == 1);
            }
        }

        /// <summary>
        /// ドキュメント権限チェック
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="userId"></param>
        /// <param name="isEditable"></param>
        /// <returns></returns>
        public bool HasLibraryRole(int documentId, string userId, bool isEditable = false)
        {
            // 2 is the save type this class treats as FD in other places too, as in SaveDocument's
            // column choice and GetDocument's role filter.
            var FD_SAVE_KBN = 2;
            // 権限情報
            var adminUserId = ConMasUtility.GetConmasAdminUserId();
            // The admin check comes before any lookup, so the admin always has access.
            if (userId == adminUserId)
                return true;

            // The document is looked up across categories. FD documents are checked with FD roles,
            // and all others with the role tables.
            var doc = MstDocumentManager.Select(DocumentCategory.AUTO, this.cm, "AND doc.document_id = :document_id", new Dictionary<string, object>
            {
                {"document_id" , documentId},
            }).FirstOrDefault();
            // A document that is not found, or has any save type other than 2, falls through to
            // the role-table check below.
            if (doc != null && doc.DocumentSaveKbn == FD_SAVE_KBN)
                return this.HasFdRefertRole(documentId, userId, isEditable);

            // The command is disposed after the single role query.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                // All three role tables are checked, because the document ID alone does not say
                // which library the document belongs to. Access is granted when one of the user's
                // groups is listed in any of them, or when none of the three has a row for this
                // document.
                cmd.CommandText = @"
                SELECT group_id FROM mst_group_affiation ga
                WHERE
                  EXISTS
                  (
                    SELECT document_id FROM mst_common_document_role cdr
                    WHERE cdr.group_id = ga.group_id AND cdr.document_id = :document_id AND ga.user_id = :user_id
                  )
                  OR EXISTS
                  (
                    SELECT document_id FROM mst_report_document_role rdr
                    WHERE rdr.group_id = ga.group_id AND rdr.document_id = :document_id AND ga.user_id = :user_id
                  )
                  OR EXISTS
                  (
                    SELECT document_id FROM mst_image_document_role idr
                    WHERE idr.group_id = ga.group_id AND idr.document_id = :document_id AND ga.user_id = :user_id
                  )
                  OR
                  (
                    NOT EXISTS
                    (
                      SELECT document_id FROM mst_common_document_role cdr
                      WHERE cdr.document_id = :document_id
                    )
                    AND NOT EXISTS
                    (
                      SELECT document_id FROM mst_report_document_role rdr
                      WHERE rdr.document_id = :document_id
                    )
                    AND NOT EXISTS
                    (
                      SELECT document_id FROM mst_image_document_role idr
                      WHERE idr.document_id = :document_id
                    )
                    AND ga.user_id = :user_id
                  )";
                // The two parameters are each used several times in the query and are bound once.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                // Each matching affiliation row of the user counts. One row is enough for access,
                // and none means no access.
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    return dt != null && dt.Rows.Count > 0;
            }
        }

        /// <summary>
        /// FDドキュメント参照権限あり判定
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="userId"></param>
        /// <param name="isEditable"></param>
        /// <returns></returns>
        public bool HasFdRefertRole(int documentId, string userId, bool isEditable)
        {
            // 権限情報
            var adminUserId = ConMasUtility.GetConmasAdminUserId();
            // As in HasFdEditRole, the admin check comes first and needs no database lookup.
            if (userId == adminUserId)
                return true;

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                // The same filter text as HasFdEditRole: FD role rows of this document for any
                // group the user belongs to.
                string where = @"
                    EXISTS
                    (
                        SELECT group_id FROM mst_group_affiation ga
                        WHERE ga.group_id = common_document_irfd_role.group_id
                          AND ga.user_id = :user_id
                    )
                    AND document_id = :document_id";
                // All of the user's FD role rows for the document are loaded. Either flag check
                // then looks across every group.
                var roles = CommonDocumentIrfdRoleManager.Select(cmd, where, new Dictionary<string, object>
                {
                    {"user_id" , userId},
                    {"document_id" , documentId},
                });
                // Edit access needs update permission. View access accepts read or update.
                return isEditable ? roles.Any(r => r.RoleIrfdUpdate.HasValue && r.RoleIrfdUpdate.Value == 1)
                                  : roles.Any(r => (r.RoleIrfdUpdate.HasValue && r.RoleIrfdUpdate.Value == 1) ||
                                                   (r.RoleIrfdRead.HasValue && r.RoleIrfdRead.Value == 1));
            }
        }

        /// <summary>
        /// リクエスト文字列をエスケープ
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private String createEcape(String value)
        {
            value = value.Replace(@"\\", @"\\\\");
            value = value.Replace(@"%", @"\\%");
            value = value.Replace(@"_", @"\\_");
            return "%" + value + "%";
        }

        /// <summary>
        /// FD編集を元に戻す
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="userId"></param>
        /// <history>
        /// 2010/02/06 保存に失敗したFDドキュメントを元に戻すよう機能変更
        /// </history>
        public void RevertInEditing(int documentId, string userId)
        {
            // edit_status is set back to 1 for the document and stamped with this user and time.
            MstCommonDocumentManager.Update(this.cm, documentId, new Dictionary<string, object>
            {
                {"edit_status" , 1},
                {"sys_update_term" , Environment.MachineName},
                {"sys_update_user" , userId},
                {"sys_update_time" , DateTime.Now},
            });
        }

        /// <summary>
        /// ドキュメントのロックを行う
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        /// <history>
        /// 2010/02/06 ドキュメントをロックしてIREから編集できないように機能追加
        /// </history>
        public bool LockDocument(int documentId, string userId)
        {
            // A lock held by someone else blocks this call. If the user already holds the lock, a
            // new row is still inserted.
            if (DocumentLockManager.SelectByDocumentId(this.cm, documentId).Any(doc => doc.UserId != userId))
            {
                // Returning false leaves any existing lock untouched and inserts nothing.
                return false;
            }

            // One timestamp is used for both the registration and update fields of the lock row.
            var now = DateTime.Now;
            // The lock row records the user and this machine's name, which UnAutoLock later uses
            // to find it.
            DocumentLockManager.Insert(this.cm, new DocumentLock
            {
                DocumentId = documentId,
                UserId = userId,
                SysRegistTerm = Environment.MachineName,
                SysRegistUser = userId,
                SysRegistTime = now,
                SysUpdateTerm = Environment.MachineName,
                SysUpdateUser = userId,
                SysUpdateTime = now,
            });
            // True means a lock row was inserted for this user.
            return true;
        }

        // <summary>
        // ドキュメントのロックを解除する
        // </summary>
        // <param name="documentId"></param>
        // <history>
        // 2010/02/06 ドキュメントをロックしてIREから編集できないように機能追加
        // </history>
        public void UnLockDocument(int documentId)
        {
            // Only the document ID is passed, with no user, so the lock is cleared for this
            // document whoever placed it.
            DocumentLockManager.Delete(this.cm, documentId);
        }

        /// <summary>
        /// 当ユーザのロックを解除する
        /// </summary>
        /// <param name="userId"></param>
        /// <history>
        /// 2010/02/06 ドキュメントをロックしてIREから編集できないように機能追加
        /// </history>
        public void UnAutoLock(string userId)
        {
            // This releases the user's locks for this machine only.
            DocumentLockManager.Delete(this.cm, userId, Environment.MachineName);
        }

        /// <summary>
        /// FD配信の履歴リストを取得
        /// </summary>
        /// <param name="documentId">キー情報</param>
        /// <returns>IRFD変更履歴一覧</returns>
        /// <history>
        /// 2010/12/13 新規作成
        /// </history>
        public List<IrfdHistory> GetIrfdHistoryList(int documentId)
        {
            // Only the revision number and the audit fields are requested, so the FD and PDF
            // bodies are not loaded. Rows are returned in ascending revision order.
            return CommonDocumentIrfdManager.SelectByDocumentId(this.cm, documentId, new[] { CommonDocumentIrfdManager.FieldName.RevNo
                    , CommonDocumentIrfdManager.FieldName.SysRegistTime, CommonDocumentIrfdManager.FieldName.SysRegistUser
                    , CommonDocumentIrfdManager.FieldName.SysUpdateTime, CommonDocumentIrfdManager.FieldName.SysUpdateUser })
                .OrderBy(r => r.RevNo)
                .Select(r =>
                {
                    // User names are looked up once per user field on each revision, through
                    // SystemUtil on this.cm.
                    return new IrfdHistory
                    {
                        RevNo = r.RevNo,
                        SysRegistTime = r.SysRegistTime,
                        SysRegistUserName = SystemUtil.GetUserName(this.cm, r.SysRegistUser),
                        SysUpdateTime = r.SysUpdateTime,
                        SysUpdateUserName = SystemUtil.GetUserName(this.cm, r.SysUpdateUser),
                    };
                }).ToList();
        }

        /// <summary>
        /// Returns one stored FD revision by document ID and revision number, read through
        /// CommonDocumentIrfdManager on this.cm.
        /// </summary>
        public Wellarix.BrilaTra.API.Data.CommonDocumentIrfd GetDocumentIrfd(int documentId, int revNo)
        {
            return CommonDocumentIrfdManager.SelectByDocumentIdAndRevNo(this.cm, documentId, revNo);
        }

        /// <summary>
        /// FDドキュメントの最新リビジョンを取得する
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns>最新リビジョン</returns>
        public Wellarix.BrilaTra.API.Data.CommonDocumentIrfd GetCurrentDocumentIrfd(int documentId)
        {
            // Revisions are sorted by rev_no, highest first, and only the first is taken. Null
            // means no revision exists.
            return CommonDocumentIrfdManager.SelectByDocumentId(this.cm, documentId, "rev_no desc", 0, 1).FirstOrDefault();
        }

        /// <summary>
        /// Decides whether a document may be deleted. FD documents need edit permission and no
        /// lock, and the admin skips the permission check but not the lock check. Documents of any
        /// other save type, and IDs that match no document, give true.
        /// </summary>
        public bool IsDeletableDocument(int documentId, string userId)
        {
            // 2 is the FD save type, the same value HasLibraryRole checks.
            var FD_SAVE_KBN = 2;
            // The document is looked up across categories by ID. Only the first match is used.
            var doc = MstDocumentManager.Select(DocumentCategory.AUTO, this.cm, "AND doc.document_id = :document_id", new Dictionary<string, object>
            {
                {"document_id" , documentId},
            }).FirstOrDefault();
            // Only FD documents are restricted: the user needs edit permission and the document
            // must not be locked. Any other document can always be deleted.
            if (doc != null && doc.DocumentSaveKbn == FD_SAVE_KBN)
            {
                var adminUserId = ConMasUtility.GetConmasAdminUserId();
                // The admin skips the edit check. Any other user needs update permission through
                // HasFdRefertRole with isEditable true.
                if (userId != adminUserId && !this.HasFdRefertRole(documentId, userId, true))
                {
                    MvcApplication.logger.Error("not exists edit role. document_id:" + documentId.ToString());
                    return false;
                }

                // Any lock row blocks deletion, even one held by the user asking, and the admin is
                // no exception.
                if (DocumentLockManager.SelectByDocumentId(this.cm, documentId).Any())
                {
                    MvcApplication.logger.Error("document is locked. document_id:" + documentId.ToString());
                    return false;
                }
            }

            // Reached for documents that are not FD, for unknown IDs, and for FD documents that
            // passed both checks.
            return true;
        }

        /// <summary>
        /// Returns a new list and leaves the input unchanged. For values [A, SOUND, B] the result
        /// is [A, SOUND, AIModel, B], and each "SOUND" is followed by its own "AIModel".
        /// </summary>
        public List<Wellarix.BrilaTra.Common.SelectListExItem> AddAIModelToReferenceTypeList(List<Wellarix.BrilaTra.Common.SelectListExItem> referenceTypes)
        {
            var result = new List<Wellarix.BrilaTra.Common.SelectListExItem>();
            // Entries are read by index with ElementAt and copied in order, so every input entry
            // appears once in the result.
            for (var i = 0; i < referenceTypes.Count(); i++)
            {
                result.Add(referenceTypes.ElementAt(i));
                // "AIModel" is added right after every "SOUND" entry, and the original order is
                // kept.
                if (referenceTypes.ElementAt(i).Value == "SOUND")
                {
                    string aiModel = "AIModel";
                    var item = new Wellarix.BrilaTra.Common.SelectListExItem();
                    item.Value = aiModel;
                    item.Text = aiModel;
                    result.Add(item);
                }
            }

            return result;
        }
    }
}

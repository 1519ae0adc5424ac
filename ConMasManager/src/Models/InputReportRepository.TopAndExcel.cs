/*
 * Reads and updates report headers (rep_top), definition headers (def_top), the Excel definition
 * file and its backup, report-to-label links, and drawing and layer rows, all through the shared
 * connection manager cm and DbFactory commands. Lookups build SQL with named parameters, run it
 * through CommandUtility.GetDataSet, and either map the first table into model objects or hand it
 * back. The Excel patch path runs in a fixed order: PatchExcel checks the upload, calls
 * DownloadExcel so that def_file is copied into def_file_backup if no backup exists yet, and only
 * then overwrites def_file through UpdateExcel. IsPatchExcelAuthEnabled is a separate role check.
 * The write methods run their statements in a transaction, roll back on failure and rethrow.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.API.Data;
using Ionic.Zip;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        /// <summary>
        /// Loads one report header for repTopId as seen by userId. The query from GetReportTopQuery
        /// runs with rep_top_id and user_id bound, and SetRepTopData builds the rep_top from the
        /// result together with the optional XML. isXmlColumn adds an XML fetch before the query,
        /// and isApplicantLock adds a lock check after it.
        /// </summary>
        public rep_top FindTop(int repTopId, string userId, string locale, bool isXmlColumn = false, bool isApplicantLock = false)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                XElement repTopUnit = null;
                ConMasUtility cu = new ConMasUtility(cm);
                // The XML is fetched only when asked for; otherwise repTopUnit stays null and is
                // passed to SetRepTopData as null.
                if (isXmlColumn)
                    repTopUnit = cu.GetTopXml(repTopId, "rep");

                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.CommandText = GetReportTopQuery();

                var i = new rep_top();
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // After mapping, the applicant-lock check runs only when requested, when a
                    // report was found (rep_top_id > 0) and when edit_refer_status is not 4.
                    // Otherwise IsApplicantLockStatus keeps whatever SetRepTopData set.
                    i = SetRepTopData(dt, repTopUnit);
                }

                // 申請者ロック
                if (isApplicantLock && i.rep_top_id > 0 && i.edit_refer_status != 4)
                    i.IsApplicantLockStatus = cu.IsApplicantLock(i.rep_top_id, userId);
                return i;
            }
        }
        /// <summary>
        /// Delegates straight to rep_top_option.Load with the shared connection manager.
        /// </summary>
        public rep_top_option FindTopOption(int repTopId)
        {
            return rep_top_option.Load(cm, repTopId);
        }

        /// <summary>
        /// Maps a sheet to its report by reading rep_top_id from rep_sheet, then calls FindTop with
        /// the same arguments. If the sheet id has no row, FindTop is never called and a rep_top
        /// with default field values is returned, not null.
        /// </summary>
        public rep_top FindTopSheetId(int repSheetId, string userId, string locale, bool isXmlColumn = false, bool isApplicantLock = false)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var i = new rep_top();
                int repTopId = -1;
                command.CommandText = "SELECT rep_top_id FROM rep_sheet WHERE rep_sheet_id = :rep_sheet_id";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row is used. The id is parsed from its string form, so a
                        // NULL rep_top_id (DBNull prints as "") makes int.Parse throw.
                        repTopId = int.Parse(dt.Rows[0]["rep_top_id"].ToString());
                        i = FindTop(repTopId, userId, locale, isXmlColumn, isApplicantLock);
                    }
                }
                return i;
            }
        }


        /// <summary>
        /// Loads one definition header together with the caller's role flags and lock state. Role
        /// flags come from the def_role rows of every group the user belongs to, and MAX means one
        /// granting group is enough. COALESCE turns "no role row at all" into 0.
        /// </summary>
        public def_top FindDefTop(int def_top_id, string userId, string locale)
        {
            try
            {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                command.Parameters.Clear();
                StringBuilder sb = new StringBuilder();

                sb.Clear();

                sb.Append(" SELECT");
                sb.Append("  t1.DEF_TOP_ID");
                sb.Append(" ,t1.DEF_TOP_ORG");
                sb.Append(" ,t1.REV_NO");
                sb.Append(" ,t1.DEF_TOP_NAME");
                sb.Append(" ,t1.REPORT_TYPE");
                sb.Append(" ,t1.DEF_SHEET_COUNT");
                sb.Append(" ,t1.AUTO_GEN");
                sb.Append(" ,t1.PUBLIC_STATUS");
                sb.Append(" ,t1.AUTO_SELECT_GEN");
                sb.Append(" ,t1.MOBILE_SAVE");
                sb.Append(" ,t1.REMARKS_EDIT");
                sb.Append(" ,t1.TOP_REMARKS_NAME1");
                sb.Append(" ,t1.TOP_REMARKS_NAME2");
                sb.Append(" ,t1.TOP_REMARKS_NAME3");
                sb.Append(" ,t1.TOP_REMARKS_NAME4");
                sb.Append(" ,t1.TOP_REMARKS_NAME5");
                sb.Append(" ,t1.TOP_REMARKS_NAME6");
                sb.Append(" ,t1.TOP_REMARKS_NAME7");
                sb.Append(" ,t1.TOP_REMARKS_NAME8");
                sb.Append(" ,t1.TOP_REMARKS_NAME9");
                sb.Append(" ,t1.TOP_REMARKS_NAME10");
                sb.Append(" ,t1.TOP_REMARKS1");
                sb.Append(" ,t1.TOP_REMARKS2");
                sb.Append(" ,t1.TOP_REMARKS3");
                sb.Append(" ,t1.TOP_REMARKS4");
                sb.Append(" ,t1.TOP_REMARKS5");
                sb.Append(" ,t1.TOP_REMARKS6");
                sb.Append(" ,t1.TOP_REMARKS7");
                sb.Append(" ,t1.TOP_REMARKS8");
                sb.Append(" ,t1.TOP_REMARKS9");
                sb.Append(" ,t1.TOP_REMARKS10");
                sb.Append(" ,t1.SYS_REGIST_TERM");
                sb.Append(" ,t1.SYS_REGIST_USER");
                sb.Append(" ,t1.SYS_REGIST_TIME");
                sb.Append(" ,t1.SYS_UPDATE_TERM");
                sb.Append(" ,t1.SYS_UPDATE_USER");
                sb.Append(" ,t1.SYS_UPDATE_TIME");
                // PUBLIC_STATUS_NAME is a CASE expression generated from the PublicStatusOptions
                // enum over t1.public_status, so the display name is produced by SQL rather than
                // by C#.
                sb.Append(" ," + ConMasUtility.GenerateCaseClauseFromEnum(typeof(Wellarix.BrilaTra.API.Data.PublicStatusOptions), "t1.public_status", false) + " as PUBLIC_STATUS_NAME");
                sb.Append(" ,COALESCE(t3.role_update, 0) as ROLE_UPDATE");
                sb.Append(" ,COALESCE(t3.role_delete, 0) as ROLE_DELETE");
                // The lock row's user_id is only a presence test: a missing def_lock row gives
                // NULL, coalesced to '0' and mapped to '0'; any other value maps to '1'.
                sb.Append(" ,CASE COALESCE(t4.user_id, '0') WHEN '0' THEN '0' ELSE '1' END  as LOCKED");
                sb.Append(" ,t1.def_file_type");
                sb.Append(" From");
                sb.Append("  DEF_TOP t1");
                // 定義ロール
                sb.Append(" LEFT OUTER JOIN ( ");
                sb.Append("                  SELECT ");
                sb.Append("                    def_top_id ");
                sb.Append("                  , MAX(role_def_update) AS role_update ");
                sb.Append("                  , MAX(role_def_delete) AS role_delete ");
                sb.Append("                  FROM def_role ");
                sb.Append("                  WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id) ");
                sb.Append("                  GROUP BY def_top_id ");
                sb.Append("                 ) t3 ON t1.def_top_id = t3.def_top_id ");
                // 更新中フラグ
                sb.Append(" LEFT OUTER JOIN   def_lock t4 ON t1.def_top_id = t4.def_top_id ");
                sb.Append(" WHERE t1.DEF_TOP_ID = :DEF_TOP_ID");

                command.CommandText = sb.ToString();
                // Both placeholders are bound by name: :user_id in the role subquery and
                // :DEF_TOP_ID in the WHERE clause.
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("DEF_TOP_ID", def_top_id));

                var out_def_top = new def_top();
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // Every row overwrites the same object. With no row the default def_top is
                    // returned; with several rows the last row's values remain.
                    foreach (DataRow row in dt.Rows)
                    {
                        // Numeric columns go through ToString and int.Parse, so a NULL in any of
                        // them throws FormatException. String columns simply come back as "" for
                        // NULL.
                        out_def_top.def_top_id = int.Parse(row["DEF_TOP_ID"].ToString());
                        out_def_top.def_top_org = int.Parse(row["DEF_TOP_ORG"].ToString());
                        out_def_top.rev_no = int.Parse(row["REV_NO"].ToString());
                        out_def_top.def_top_name = row["DEF_TOP_NAME"].ToString();
                        out_def_top.report_type = int.Parse(row["REPORT_TYPE"].ToString());
                        out_def_top.def_sheet_count = int.Parse(row["DEF_SHEET_COUNT"].ToString());
                        out_def_top.auto_gen = int.Parse(row["AUTO_GEN"].ToString());
                        out_def_top.public_status = int.Parse(row["PUBLIC_STATUS"].ToString());
                        out_def_top.auto_select_gen = int.Parse(row["AUTO_SELECT_GEN"].ToString());
                        out_def_top.mobile_save = int.Parse(row["MOBILE_SAVE"].ToString());
                        out_def_top.remarks_edit = int.Parse(row["REMARKS_EDIT"].ToString());
                        out_def_top.top_remarks_name1 = row["TOP_REMARKS_NAME1"].ToString();
                        out_def_top.top_remarks_name2 = row["TOP_REMARKS_NAME2"].ToString();
                        out_def_top.top_remarks_name3 = row["TOP_REMARKS_NAME3"].ToString();
                        out_def_top.top_remarks_name4 = row["TOP_REMARKS_NAME4"].ToString();
                        out_def_top.top_remarks_name5 = row["TOP_REMARKS_NAME5"].ToString();
                        out_def_top.top_remarks_name6 = row["TOP_REMARKS_NAME6"].ToString();
                        out_def_top.top_remarks_name7 = row["TOP_REMARKS_NAME7"].ToString();
                        out_def_top.top_remarks_name8 = row["TOP_REMARKS_NAME8"].ToString();
                        out_def_top.top_remarks_name9 = row["TOP_REMARKS_NAME9"].ToString();
                        out_def_top.top_remarks_name10 = row["TOP_REMARKS_NAME10"].ToString();
                        out_def_top.top_remarks1 = row["TOP_REMARKS1"].ToString();
                        out_def_top.top_remarks2 = row["TOP_REMARKS2"].ToString();
                        out_def_top.top_remarks3 = row["TOP_REMARKS3"].ToString();
                        out_def_top.top_remarks4 = row["TOP_REMARKS4"].ToString();
                        out_def_top.top_remarks5 = row["TOP_REMARKS5"].ToString();
                        out_def_top.top_remarks6 = row["TOP_REMARKS6"].ToString();
                        out_def_top.top_remarks7 = row["TOP_REMARKS7"].ToString();
                        out_def_top.top_remarks8 = row["TOP_REMARKS8"].ToString();
                        out_def_top.top_remarks9 = row["TOP_REMARKS9"].ToString();
                        out_def_top.top_remarks10 = row["TOP_REMARKS10"].ToString();
                        out_def_top.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                        out_def_top.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                        // The audit timestamps make a round trip through their string form, parsed
                        // back with DateTime.Parse under the current culture.
                        out_def_top.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                        out_def_top.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                        out_def_top.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                        out_def_top.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());

                        // The name, role, lock and file-type columns are kept as the text the
                        // query produced; they are not parsed.
                        out_def_top.public_status_name = row["PUBLIC_STATUS_NAME"].ToString();
                        out_def_top.role_delete = row["ROLE_DELETE"].ToString();
                        out_def_top.role_update = row["ROLE_UPDATE"].ToString();
                        out_def_top.locked = row["LOCKED"].ToString();
                        out_def_top.def_file_type = row["def_file_type"].ToString();
                    }
                }
                return out_def_top;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Returns true only when the report exists and points to an existing def_top row with a
        /// non-negative id. An unknown repTopId, a missing definition or a negative DEF_TOP_ID all
        /// give false.
        /// </summary>
        public Boolean ExsistDefTop(int repTopId)
        {
            try
            {
                Boolean exist = false;
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                StringBuilder sb = new StringBuilder();

                sb.Append(" SELECT COUNT(1) AS REC_COUNT");
                sb.Append(" FROM REP_TOP R INNER JOIN DEF_TOP D ON R.DEF_TOP_ID = D.DEF_TOP_ID");
                sb.Append(" WHERE R.REP_TOP_ID = :rep_top_id");
                sb.Append("   AND R.DEF_TOP_ID >= 0");

                command.CommandText = sb.ToString();
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));

                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // COUNT always returns exactly one row, so Rows[0] is present even when
                    // nothing matches.
                    if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                    {
                        exist = true;
                    }
                }
                return exist;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// EXCELダウンロード
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        public ExcelDownloadData DownloadExcel(int repTopId)
        {

            // Returns the report definition's Excel bytes and prefers the backup copy. The first
            // call, made when no backup exists, stores the current def_file as the backup and
            // returns it. Every later call returns that backup, even after UpdateExcel has changed
            // def_file.
            using (DataTable dt = GetExcelBackUp(repTopId))
            {
                // Zero rows means repTopId matched no rep_top row. This case and the DBNull case
                // below log and throw the same message.
                if (dt.Rows.Count == 0)
                {
                    MvcApplication.logger.Error("definitionNotExist");
                    throw new Exception("definitionNotExist");
                }

                if (dt.Rows[0]["def_top_id"] == DBNull.Value)
                {
                    MvcApplication.logger.Error("definitionNotExist");
                    throw new Exception("definitionNotExist");
                }

                // An indexed DataRow gives DBNull, not C# null, for a database NULL.
                // DBNull.ToString() is empty, so a NULL backup fails the length test below and
                // takes the create branch.
                var returnValue = new ExcelDownloadData();
                // バックアップデータ無しの場合は作成
                if (dt.Rows[0]["def_file_backup"] == null || dt.Rows[0]["def_file_backup"].ToString().Length == 0)
                {
                    MvcApplication.logger.Debug("バックアップ作成");
                    // The cast to int needs def_top_id to be non-null. GetExcelBackUp uses a LEFT
                    // JOIN, so a report whose definition row is missing still yields a row, with
                    // DBNull in its def_top columns; that case is refused above.
                    CreateExcelBackUp((int)dt.Rows[0]["def_top_id"]);
                    // dt was read before CreateExcelBackUp's UPDATE, and that UPDATE copies this
                    // same def_file column, so the returned bytes match the copy just stored as
                    // backup.
                    returnValue.val = (byte[])dt.Rows[0]["def_file"];
                }
                else
                {
                    returnValue.val = (byte[])dt.Rows[0]["def_file_backup"];
                }

                returnValue.defFileType = dt.Rows[0]["def_file_type"].ToString();

                // The name combines the definition id and the stored file type; for example,
                // def_top_id 12 with def_file_type "xlsx" gives "def12.xlsx".
                returnValue.fileName = string.Format("def{0}.{1}", dt.Rows[0]["def_top_id"].ToString(), dt.Rows[0]["def_file_type"].ToString());

                return returnValue;
            }
        }
        /// <summary>
        /// EXCEL定義バックアップDataTable取得
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        public DataTable GetExcelBackUp(int repTopId)
        {
            // An unknown repTopId yields zero rows, which DownloadExcel then reports as
            // definitionNotExist.
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT");
            sb.Append(" \tdef_top.def_top_id");
            sb.Append(" \t,def_top.def_file_backup");
            sb.Append(" \t,def_top.def_file");
            sb.Append(" \t,def_top.def_file_type");
            sb.Append(" FROM");
            sb.Append(" \trep_top rep_top");
            sb.Append(" LEFT JOIN");
            sb.Append(" \tdef_top def_top");
            sb.Append(" ON");
            sb.Append(" \tdef_top.def_top_id = rep_top.def_top_id");
            sb.Append(" WHERE");
            sb.Append("\trep_top.rep_top_id = :rep_top_id");

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                // The connection is opened only if it is not already open, and it is not closed
                // here.
                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                }

                command.CommandText = sb.ToString();
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));

                // The caller gets the DataTable to dispose; DownloadExcel wraps it in a using
                // block.
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }
        /// <summary>
        /// EXCEL定義ファイル変更前のバックアップ作成
        /// </summary>
        /// <param name="defTopId"></param>
        public void CreateExcelBackUp(int defTopId)
        {
            // Copies the current def_file into def_file_backup for one definition in a single
            // UPDATE, replacing any earlier backup. An unknown defTopId updates nothing and raises
            // no error.
            StringBuilder sb = new StringBuilder();
            sb.Append(" UPDATE");
            sb.Append(" \tdef_top");
            sb.Append(" SET");
            sb.Append(" \tdef_file_backup = def_file");
            sb.Append(" WHERE");
            sb.Append("\tdef_top_id = :def_top_id");

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                }
                command.CommandText = sb.ToString();
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                try
                {
                    command.Transaction = command.Connection.BeginTransaction();
                    command.ExecuteNonQuery();
                    command.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The null check covers a failure inside BeginTransaction itself, when no
                    // transaction was ever assigned.
                    if (command.Transaction != null)
                        command.Transaction.Rollback();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// EXCELパッチデータ更新可能判定
        /// </summary>
        /// <param name="request"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public string PatchExcel(HttpRequestBase request, InputReportEditTopModel model)
        {
            // Swaps the definition's Excel file for the uploaded form file "patchedExcel". Input
            // problems are returned as a Common.ErrorCode name string, not thrown: Unknown for no
            // request, PatchExcelFileNotExists for a missing or empty file, PatchExcelNotExcelFile
            // for a wrong content type, and Success once the update has run.
            if (request == null)
            {
                return Common.ErrorCode.Unknown.ToString();
            }

            HttpPostedFileBase file = request.Files["patchedExcel"];

            //リクエストのファイル情報から、パッチファイルの変数を取得します
            if (file == null || file.ContentLength == 0)
            {
                MvcApplication.logger.Error("FileNotExists");
                return Common.ErrorCode.PatchExcelFileNotExists.ToString();
            }
            if (!IsExcelFile(file))
            {
                MvcApplication.logger.Error("NotExcelFile");
                return Common.ErrorCode.PatchExcelNotExcelFile.ToString();
            }
            // Reads exactly ContentLength bytes from the upload stream into memory before any
            // database work starts.
            byte[] patchedFile = new System.IO.BinaryReader(file.InputStream).ReadBytes(file.ContentLength); //入力ストリームを、パッチファイルにコピーする

            // Called only for its side effects, and its return value is ignored. It throws if the
            // report has no definition, and it saves the current def_file as def_file_backup when
            // none exists. Running it before UpdateExcel keeps the pre-patch file; swapping the
            // two calls would back up the patched file instead.
            DownloadExcel(model.rep_top.rep_top_id);

            // Excel差し替え
            UpdateExcel(patchedFile, model.rep_top.rep_top_id);

            return Common.ErrorCode.Success.ToString();
        }
        /// <summary>
        /// EXCELファイルか判定する
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool IsExcelFile(HttpPostedFileBase file)
        {
            //拡張しがエクセル形式か、mime type から判定、してなければ戻る
            if (file.ContentType.StartsWith("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet") || file.ContentType.StartsWith("application/vnd.ms-excel"))
            {
                // The decision rests only on the ContentType prefix sent by the client: the Open
                // XML spreadsheet type or the legacy ms-excel type. The file bytes are never
                // looked at.
                return true;
            }
            return false;
        }
        /// <summary>
        /// EXCELパッチ権限判定
        /// </summary>
        /// <param name="repTopId"></param>
        /// <param name="defRepType"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool IsPatchExcelAuthEnabled(int repTopId, ConMasUtility.DefRepType defRepType, string userId)
        {
            // Both conditions must hold. The report role query must return a first row whose
            // role_update is exactly "1", and GroupRoleManager must grant role_rep_update_manager.
            // A null or empty role table, any other role_update value, or a missing manager right
            // all log an info message and return false.
            var cu = new ConMasUtility(cm);
            using (DataTable dt = cu.GetReportRole(repTopId, defRepType, userId))
            {
                if ((dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1")
                    || !(new GroupRoleManager().role_rep_update_manager))
                {
                    MvcApplication.logger.Info("権限が不足しています。");
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// EXCEL定義TBLのEXCELバイナリ差し替え
        /// </summary>
        /// <param name="def_file"></param>
        /// <param name="repTopId"></param>
        public void UpdateExcel(byte[] def_file, int repTopId)
        {
            // Overwrites def_file on the definition that rep_top points to, found by a subquery.
            // def_file_backup is left untouched, so an earlier backup still holds the previous
            // file. If repTopId matches no rep_top row, the subquery yields NULL, nothing matches,
            // and no row is updated.
            StringBuilder sb = new StringBuilder();
            sb.Append(" UPDATE");
            sb.Append(" \tdef_top");
            sb.Append(" SET");
            sb.Append(" \tdef_file = :def_file");
            sb.Append(" WHERE");
            sb.Append("\tdef_top_id =");
            sb.Append("   ( SELECT def_top_id FROM rep_top WHERE rep_top_id = :rep_top_id )");

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                }
                command.CommandText = sb.ToString();
                command.Parameters.Clear();
                // The file bytes are bound as a parameter, not spliced into the SQL text.
                command.Parameters.Add(DbFactory.CreateParameter("def_file", def_file));
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));

                try
                {
                    // Same pattern as CreateExcelBackUp: commit on success; on failure, roll back
                    // and rethrow.
                    command.Transaction = command.Connection.BeginTransaction();
                    command.ExecuteNonQuery();
                    command.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (command.Transaction != null)
                        command.Transaction.Rollback();
                    throw ex;
                }
            }
        }
        /// <summary>
        /// ラベル取得（ラベル階層）
        /// </summary>
        /// <param name="searchString">検索文字列</param>
        /// <returns></returns>
        public List<Label> GetLabelLevel(string searchString)
        {
            try
            {
                // Delegates to LabelList in Hierarchy mode, passing an empty string as the second
                // argument and the caller's search text as the third.
                LabelList labelList = new LabelList(cm);
                return labelList.GetLabelRepList(LabelList.LabelMode.Hierarchy, "", searchString);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// ラベル取得（ラベルナビゲーション）
        /// </summary>
        /// <param name="searchString">検索文字列</param>
        /// <returns></returns>
        public List<Label> GetLabelNavi(string searchString)
        {
            try
            {
                // Same call as GetLabelLevel, but in Navigation mode.
                LabelList labelList = new LabelList(cm);
                return labelList.GetLabelRepList(LabelList.LabelMode.Navigation, "", searchString);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// ラベル連結
        /// </summary>
        /// <param name="repTopIds">結合するReportId</param>
        /// <param name="labels">結合するラベル</param>
        /// <param name="status">追加or削除</param>
        public void LinkLabel(List<string> repTopIds, List<string> labels, string status, string userId)
        {
            // Adds or removes REP_LABEL links for every report id paired with every label id; two
            // reports and three labels give six pairs. Everything runs between BeginTransaction
            // and CommitTransaction, and any exception calls AbortTransaction and rethrows. A
            // status other than "add" or "delete" runs neither branch and commits with nothing
            // changed.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                DbCommand d = DbFactory.CreateCommand();
                d.Connection = cm.GetConnection();
                // The timestamp is fetched once, so every row inserted by this call gets the same
                // registration and update time. It is spliced into the insert text as a literal,
                // not bound.
                string timestamp = Common.GetNowSqlYYYYMMDDHHMISS(cm);

                if (status == "add")
                {
                    string existSql =
                        "SELECT 'X' "
                        + "FROM  REP_LABEL "
                        + "WHERE REP_TOP_ID   = :RepTopId "
                        + " AND  MST_LABEL_ID = :LabelId";

                    // The insert stamps both terminal columns with this server's machine name and
                    // both user columns with userId. A non-numeric label string makes int.Parse
                    // throw, which aborts the whole call.
                    string insertSql =
                        "INSERT INTO REP_LABEL("
                        + " REP_TOP_ID "
                        + ",MST_LABEL_ID "
                        + ",SYS_REGIST_TERM "
                        + ",SYS_REGIST_USER "
                        + ",SYS_REGIST_TIME "
                        + ",SYS_UPDATE_TERM "
                        + ",SYS_UPDATE_USER "
                        + ",SYS_UPDATE_TIME"
                        + ") VALUES ("
                        + " :RepTopId "
                        + ",:LabelId "
                        + ",'" + System.Environment.MachineName + "' "
                        + ",:RegistUser "
                        + ", " + timestamp
                        + ",'" + System.Environment.MachineName + "' "
                        + ",:UpdateUser "
                        + ", " + timestamp
                        + ")";

                    foreach (string repTopId in repTopIds)
                    {
                        foreach (string label in labels)
                        {
                            // BINDER配下のラベルは処理スキップする
                            var ml = MstLabelRepManager.SelectByMstLabelId(d, int.Parse(label)
                                , new string[] { MstLabelRepManager.FieldName.BinderRepId });
                            // Labels whose master row has a BinderRepId are skipped. A label with
                            // no master row (ml is null) is treated like an ordinary label and
                            // processed.
                            if (ml != null && ml.BinderRepId.HasValue)
                            {
                                // ラベルはBINDERに配置されているので更新対象としない
                            }
                            else
                            {
                                // The parameters are cleared for each pair because the insert adds
                                // two more; without the clear, the previous pair's parameters
                                // would remain on the command.
                                d.Parameters.Clear();
                                d.Parameters.Add(DbFactory.CreateParameter("RepTopId", repTopId));
                                d.Parameters.Add(DbFactory.CreateParameter("LabelId", label));

                                d.CommandText = existSql;
                                // An insert happens only when the existence query finds no row, so
                                // a pair that is already linked is not inserted a second time.
                                if (CommandUtility.GetDataSet(d).Tables[0].Rows.Count == 0)
                                {
                                    d.CommandText = insertSql;
                                    // RegistUser and UpdateUser are added after the existence
                                    // query has run, so that query sees only the two id
                                    // parameters.
                                    d.Parameters.Add(DbFactory.CreateParameter("RegistUser", userId));
                                    d.Parameters.Add(DbFactory.CreateParameter("UpdateUser", userId));
                                    d.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
                else if (status == "delete")
                {
                    // No existence check is needed here; deleting a pair that is not linked
                    // affects no rows.
                    string deleteSql =
                        "DELETE FROM REP_LABEL "
                        + "WHERE REP_TOP_ID   = :RepTopId "
                        + " AND  MST_LABEL_ID = :LabelId";

                    foreach (string repTopId in repTopIds)
                    {
                        foreach (string label in labels)
                        {
                            // BINDER配下のラベルは処理スキップする
                            var ml = MstLabelRepManager.SelectByMstLabelId(d, int.Parse(label)
                                , new string[] { MstLabelRepManager.FieldName.BinderRepId });
                            // Binder labels are skipped on removal in the same way as on addition.
                            if (ml != null && ml.BinderRepId.HasValue)
                            {
                                // ラベルはBINDERに配置されているので更新対象としない
                            }
                            else
                            {
                                d.Parameters.Clear();
                                d.Parameters.Add(DbFactory.CreateParameter("RepTopId", repTopId));
                                d.Parameters.Add(DbFactory.CreateParameter("LabelId", label));

                                d.CommandText = deleteSql;
                                d.ExecuteNonQuery();
                            }
                        }
                    }
                }
                // Reached only when every pair was handled without an exception.
                tm.CommitTransaction(cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(cm);
                throw ex;
            }
        }
        /// <summary>
        /// データ返却済みストレージから図形データ取得
        /// </summary>
        /// <param name="repSheetId">シートID</param>
        /// <param name="keyId">項目ID</param>
        /// <param name="imageNo">図面番号</param>
        /// <returns>アップロードされた図面値</returns>
        public byte[] GetDrawImage(int repSheetId, int keyId, int imageNo, string type)
        {
            try
            {
                // type must consist only of letters, digits and underscores because it is
                // formatted into the table name rep_{0}_draw instead of being bound; anything else
                // throws ArgumentException. For example, "abc" selects rep_abc_draw. A null type
                // skips the check and formats as empty, which gives rep__draw.
                if (type != null && !Regex.IsMatch(type, "^[A-Za-z0-9_]*$")) throw new ArgumentException("type");
                byte[] retVal = null;
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();

                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT");
                sb.Append("   image_file");
                sb.Append(" FROM");
                sb.Append("  rep_{0}_draw");
                sb.Append(" WHERE");
                sb.Append("     rep_sheet_id = :rep_sheet_id");
                sb.Append(" AND key_id = :key_id");
                sb.Append(" AND image_no = :image_no");

                command.CommandText = string.Format(sb.ToString(), type);
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                command.Parameters.Add(DbFactory.CreateParameter("key_id", keyId));
                command.Parameters.Add(DbFactory.CreateParameter("image_no", imageNo));

                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // Returns null both when no row matches and when the matching row's image_file
                    // is NULL.
                    if (dt.Rows.Count > 0)
                        retVal = dt.Rows[0]["image_file"] == DBNull.Value ? null : (byte[])dt.Rows[0]["image_file"];

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// アップロードされた図面についているsheetId, keyId, imageNoを取得
        /// </summary>
        /// <param name="rep_sheet_id">帳票シートID(指定しない場合は-1をセットする)</param>
        /// <returns></returns>
        public DataTable GetDrawList(string type, int rep_sheet_id = -1)
        {
            try
            {
                // The same type rule applies as in GetDrawImage, since type becomes part of the
                // table name.
                if (type != null && !Regex.IsMatch(type, "^[A-Za-z0-9_]*$")) throw new ArgumentException("type");
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                command.Parameters.Clear();

                string sql_addWhere = string.Empty;
                // -1 means every sheet: no extra condition and no parameter. Any other value adds
                // the sheet filter and binds it.
                if (rep_sheet_id != -1)
                {

                    sql_addWhere = " AND rep_sheet_id = :rep_sheet_id";
                    command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", rep_sheet_id));
                }
                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT");
                sb.Append("   rep_sheet_id");
                sb.Append("  ,key_id");
                sb.Append("  ,image_no");
                sb.Append(" FROM");
                sb.Append("  rep_{0}_draw");
                sb.Append(" WHERE");
                // Rows whose image_file is NULL or empty are left out, so only keys with a stored
                // image are listed.
                sb.Append("     COALESCE(image_file, '') <> ''");
                sb.Append(" {1}");
                sb.Append(" ORDER BY");
                sb.Append("   rep_sheet_id");
                sb.Append("  ,key_id");
                sb.Append("  ,image_no");

                // {0} receives the checked type and {1} either the sheet filter or an empty
                // string.
                command.CommandText = string.Format(sb.ToString(), type, sql_addWhere);


                return CommandUtility.GetDataSet(command).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// LAYERシートからデータ取得
        /// </summary>
        /// <param name="repSheetId">シートID</param>
        /// <returns></returns>
        public DataTable GetLayerInfo(int repSheetId)
        {
            // Returns the layer rows of one sheet ordered by layer_id. A NULL input_value becomes
            // an empty string, so each row carries text.
            try
            {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT");
                sb.Append("   rep_sheet_id");
                sb.Append("  ,layer_id");
                sb.Append("  ,COALESCE(input_value, '') AS input_value");
                sb.Append(" FROM");
                sb.Append("  rep_layer");
                sb.Append(" WHERE");
                sb.Append("     rep_sheet_id = :rep_sheet_id");
                sb.Append(" ORDER BY rep_sheet_id, layer_id");

                command.CommandText = sb.ToString();
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));

                // The returned DataTable is the caller's to dispose.
                return CommandUtility.GetDataSet(command).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

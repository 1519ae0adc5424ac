/*
 * Loads each listed form-definition XML file from the DefFile folder, writes it into PostgreSQL
 * tables, then runs a follow-up script file. Each definition id gets one transaction, which holds
 * these inserts in order: the top row, one def_role row per active group from mst_group, a
 * def_current row, and each sheet with its references and clusters. Base64 images and the
 * definition file are decoded into binary columns and blanked in the XML tree, and the rest of the
 * tree is stored as text. If any statement fails, that definition is rolled back and logged and
 * the loop moves on; the progress bar advances only on commit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

using System.Data.Common;



using System.Linq;

using System.Data.SqlClient; //MS SQLSERVER
using Devart.Data.PostgreSql; //PostgreSQL




namespace ImageConverter
{
    public partial class ConMasUpdater : Form
    {
        #region "DefV40対応
        /// <summary>
        /// Runs the whole build on the UI thread. Each definition is committed or rolled back on
        /// its own, and the script runs afterwards whether or not any definition failed. Failures
        /// in opening the connection, setting the progress controls or running the script escape
        /// the per-definition catch and reach the outer catch, which passes them on to the caller.
        /// </summary>
        private void BuiltDefV40()
        {
            try
            {
                // Called before the connection is opened, so it runs even when opening the
                // connection later fails.
                InitProgress();

                // Declared outside the loop and reassigned for each definition; only the current
                // definition's tree is ever read or changed.
                XElement xml = null;

                // Each entry picks a file to load; it is not the row id. With 41 the path becomes
                // DefFile\41.xml, while the ids written to the tables come from the defTopId
                // element inside that file. Further ids are processed in list order, each in its
                // own transaction.
                List<int> defTopIdList = new List<int>(new int[] { 
                    41
                });

                Dictionary<int, string> sqlList = new Dictionary<int, string>();

                // Relative path filled by string.Format, so XElement.Load resolves it against the
                // process's current directory; the DefFile folder must be there when this runs.
                string fileFormat = @"DefFile\{0}.xml";

                //更新日時、登録日時
                DateTime dtNow = DateTime.Now;

                // One connection serves every definition. It is opened once and disposed after the
                // loop, before the script runs.
                using (PgSqlConnection conn = new PgSqlConnection(_connectionString))
                {
                    // If opening fails, the exception goes straight to the outer catch: no
                    // definition is processed and the script is not run.
                    conn.Open();

                    // A single command object is reused for every statement. Each statement
                    // replaces CommandText and clears the parameter list before binding, so no
                    // parameter from an earlier statement leaks into the next.
                    using (PgSqlCommand command = new PgSqlCommand())
                    {
                        // Set once; every statement below runs on this connection and so inside
                        // whatever transaction the connection currently has open.
                        command.Connection = conn;
                        // Plain SQL text with :name placeholders, not a stored procedure name.
                        command.CommandType = System.Data.CommandType.Text;

                        // The maximum is fixed at 6 and does not depend on how many ids the list
                        // holds. The bar advances by one only when a definition commits.
                        progressBar1.Maximum = 6;
                        totalLabel.Text = progressBar1.Maximum.ToString();
                        // Update forces the label to repaint at once, because the loop below keeps
                        // the UI thread busy until it finishes.
                        totalLabel.Update();

                        // Each pass loads one file and writes all of its rows, or none of them.
                        foreach (int defTopId in defTopIdList)
                        {
                            // Starts a transaction on the connection and does not keep the
                            // returned object. The Commit and Rollback calls below go through the
                            // connection, so they apply to this transaction, which covers every
                            // insert for one definition.
                            conn.BeginTransaction();

                            try
                            {
                                // Cleared first, so that if loading throws, the variable no longer
                                // refers to the previous definition's tree.
                                xml = null;

                                // A missing file or malformed XML throws here. The catch below
                                // logs it and rolls back the still-empty transaction, and the loop
                                // goes on with the next id.
                                xml = XElement.Load(string.Format(fileFormat, defTopId));

                                // One builder is reused for every statement of this definition and
                                // is cleared before each new statement is written.
                                StringBuilder sb = new StringBuilder();

                                #region "INSERT SQL"

                                // The column list and the :name placeholder list below are written
                                // in the same order. A new column needs its placeholder here and a
                                // matching Parameters.Add further down, or the statement fails
                                // when it runs.
                                sb.Clear();
                                // The leading spaces on each fragment keep the keywords and names
                                // apart once the fragments are joined into one line of SQL.
                                sb.Append("  INSERT");
                                sb.Append("   INTO def_top (");
                                sb.Append("     def_top_id");           //文書形式一意ID
                                sb.Append("   , def_top_org");          //文書形式一意ID(原紙)
                                sb.Append("   , rev_no");               //リビジョン番号
                                sb.Append("   , def_top_name");         //文書形式名称
                                sb.Append("   , report_type");          //報告書種類
                                sb.Append("   , def_sheet_count");      //シート数
                                sb.Append("   , auto_gen");             //値自動取得設定
                                sb.Append("   , public_status");        //公開状態
                                sb.Append("   , mobile_save");          //保存端末設定
                                sb.Append("   , mobile_report_save");   //報告書データ保存設定
                                sb.Append("   , auto_select_gen");      //モバイル用編集位置遷移自動設定
                                sb.Append("   , remarks_edit");         //追加項目編集ステータス
                                sb.Append("   , thumbnail_file");       //サムネイル画像
                                sb.Append("   , background_image_file");//背景画像
                                sb.Append("   , def_file_type");        //書式ファイル種別
                                sb.Append("   , def_file_name");        //書式ファイル名
                                sb.Append("   , def_file");             //書式ファイル
                                sb.Append("   , complete_Mail");        //作業完了メール内容
                                sb.Append("   , finish_output");        //完了一覧出力権限
                                sb.Append("   , edit_output");          //編集中一覧出力権限
                                // Some fragments here have no space after the comma. SQL accepts
                                // that, because the comma already separates the names.
                                sb.Append("   ,role_create_mode");      //報告書編集権限グループ上書きフラグ
                                sb.Append("   ,server_version");        //サーバーバージョン
                                sb.Append("   ,excel_output");          //Excel作業シート生成
                                sb.Append("   ,can_send_mail_as_attachment");//作業完了PDFメール添付
                                sb.Append("   ,can_open_as_pdf");       //作業中PDF開く
                                sb.Append("   ,pic_original_resolution");//PDF出力時の画像解像度
                                sb.Append("   ,report_copy_enable");    //報告書複写許可
                                sb.Append("   ,mobile_edit_type");      //モバイル入力回答方法
                                // xml_data receives the whole definition tree as text, after the
                                // large payloads have been removed from it.
                                sb.Append("   , xml_data");             //XMLデータ
                                // The ten remarks names and ten remarks values are filled one to
                                // one from the remarksNameN and remarksValueN elements of top.
                                sb.Append("   , top_remarks_name1");    //文書形式 項目名1
                                sb.Append("   , top_remarks_name2");    //文書形式 項目名2
                                sb.Append("   , top_remarks_name3");    //文書形式 項目名3
                                sb.Append("   , top_remarks_name4");    //文書形式 項目名4
                                sb.Append("   , top_remarks_name5");    //文書形式 項目名5
                                sb.Append("   , top_remarks_name6");    //文書形式 項目名6
                                sb.Append("   , top_remarks_name7");    //文書形式 項目名7
                                sb.Append("   , top_remarks_name8");    //文書形式 項目名8
                                sb.Append("   , top_remarks_name9");    //文書形式 項目名9
                                sb.Append("   , top_remarks_name10");   //文書形式 項目名10
                                sb.Append("   , top_remarks1");         //文書形式 項目値1
                                sb.Append("   , top_remarks2");         //文書形式 項目値2
                                sb.Append("   , top_remarks3");         //文書形式 項目値3
                                sb.Append("   , top_remarks4");         //文書形式 項目値4
                                sb.Append("   , top_remarks5");         //文書形式 項目値5
                                sb.Append("   , top_remarks6");         //文書形式 項目値6
                                sb.Append("   , top_remarks7");         //文書形式 項目値7
                                sb.Append("   , top_remarks8");         //文書形式 項目値8
                                sb.Append("   , top_remarks9");         //文書形式 項目値9
                                sb.Append("   , top_remarks10");        //文書形式 項目値10
                                // The registration and update audit columns are all filled from
                                // the same fixed literals and one shared timestamp.
                                sb.Append("   , sys_regist_term");      //システム項目 登録端末
                                sb.Append("   , sys_regist_user");      //システム項目 登録ユーザー
                                sb.Append("   , sys_regist_time");      //システム項目 登録日時
                                sb.Append("   , sys_update_term");      //システム項目 更新端末
                                sb.Append("   , sys_update_user");      //システム項目 更新ユーザー
                                sb.Append("   , sys_update_time");      //システム項目 更新日時
                                // The placeholders start here and must keep the same position as
                                // their columns above.
                                sb.Append("   ) VALUES (");
                                sb.Append("     :def_top_id");
                                sb.Append("   , :def_top_org");
                                sb.Append("   , :rev_no");
                                sb.Append("   , :def_top_name");
                                sb.Append("   , :report_type");
                                sb.Append("   , :def_sheet_count");
                                sb.Append("   , :auto_gen");
                                sb.Append("   , :public_status");
                                sb.Append("   , :mobile_save");
                                sb.Append("   , :mobile_report_save");
                                sb.Append("   , :auto_select_gen");
                                sb.Append("   , :remarks_edit");
                                sb.Append("   , :thumbnail_file");
                                sb.Append("   , :background_image_file");
                                sb.Append("   , :def_file_type");
                                sb.Append("   , :def_file_name");
                                sb.Append("   , :def_file");
                                sb.Append("   , :complete_Mail");
                                sb.Append("   , :finish_output");
                                sb.Append("   , :edit_output");
                                sb.Append("   , :role_create_mode");
                                sb.Append("   , :server_version");
                                sb.Append("   , :excel_output");
                                sb.Append("   , :can_send_mail_as_attachment");
                                sb.Append("   , :can_open_as_pdf");
                                sb.Append("   , :pic_original_resolution");
                                sb.Append("   , :report_copy_enable");
                                sb.Append("   , :mobile_edit_type");
                                sb.Append("   , :xml_data");
                                sb.Append("   , :top_remarks_name1");
                                sb.Append("   , :top_remarks_name2");
                                sb.Append("   , :top_remarks_name3");
                                sb.Append("   , :top_remarks_name4");
                                sb.Append("   , :top_remarks_name5");
                                sb.Append("   , :top_remarks_name6");
                                sb.Append("   , :top_remarks_name7");
                                sb.Append("   , :top_remarks_name8");
                                sb.Append("   , :top_remarks_name9");
                                sb.Append("   , :top_remarks_name10");
                                sb.Append("   , :top_remarks1");
                                sb.Append("   , :top_remarks2");
                                sb.Append("   , :top_remarks3");
                                sb.Append("   , :top_remarks4");
                                sb.Append("   , :top_remarks5");
                                sb.Append("   , :top_remarks6");
                                sb.Append("   , :top_remarks7");
                                sb.Append("   , :top_remarks8");
                                sb.Append("   , :top_remarks9");
                                sb.Append("   , :top_remarks10");
                                sb.Append("   , :sys_regist_term");
                                sb.Append("   , :sys_regist_user");
                                sb.Append("   , :sys_regist_time");
                                sb.Append("   , :sys_update_term");
                                sb.Append("   , :sys_update_user");
                                sb.Append("   , :sys_update_time");
                                sb.Append("  )");


                                // Read and decoded before the element is blanked; clearing it
                                // first would lose the image. Text that is not valid Base64 makes
                                // FromBase64String throw a FormatException, which rolls back the
                                // whole definition.
                                byte[] bgImage = Convert.FromBase64String(xml.Element("top").Element("backgroundImage").Value);
                                //背景画像クリア DEF_TOP.XML_DATA項目に格納するため
                                xml.Element("top").Element("backgroundImage").Value = string.Empty;

                                // The definition file bytes are taken here, but its value element
                                // is blanked only later, after its type and name are bound. That
                                // blanking must still happen before xml.ToString() is called for
                                // xml_data.
                                byte[] defFile = Convert.FromBase64String(xml.Element("top").Element("definitionFile").Element("value").Value);
                                // Same read-then-clear order as the background image, so the
                                // thumbnail bytes end up only in thumbnail_file and not inside
                                // xml_data.
                                byte[] thumbnail = Convert.FromBase64String(xml.Element("top").Element("thumbnail").Value);
                                //サムネイル画像クリア DEF_TOP.XML_DATA項目に格納するため
                                xml.Element("top").Element("thumbnail").Value = string.Empty;

                                //不要な値を削除
                                foreach (XElement sht in xml.Element("top").Element("sheets").Elements("sheet"))
                                {
                                    // Sheets without layers are left as they are. Removing the
                                    // element from the tree keeps layer data out of xml_data. The
                                    // sheets element itself must exist, or the loop header throws
                                    // a NullReferenceException and the definition rolls back.
                                    if (sht.Element("layers") != null)
                                    {
                                        sht.Element("layers").Remove();
                                    }
                                }

                                // The binding goes by parameter name, and the Add order below
                                // differs from the placeholder order. For example,
                                // mobile_report_save is added after edit_output but appears
                                // earlier in the statement.
                                command.CommandText = sb.ToString();
                                command.Parameters.Clear();

                                // Both the row id and its org id take defTopId from the file. A
                                // value that is not an integer makes int.Parse throw a
                                // FormatException, which rolls the definition back.
                                command.Parameters.Add("def_top_id", int.Parse(xml.Element("top").Element("defTopId").Value));
                                command.Parameters.Add("def_top_org", int.Parse(xml.Element("top").Element("defTopId").Value));
                                // The revision number is not read from the XML; every definition
                                // is inserted as revision 1.
                                command.Parameters.Add("rev_no", 1);
                                command.Parameters.Add("def_top_name", xml.Element("top").Element("defTopName").Value);
                                // These top-level settings must be present and hold integers. A
                                // missing element gives a null from Element and a
                                // NullReferenceException when Value is read.
                                command.Parameters.Add("report_type", int.Parse(xml.Element("top").Element("reportType").Value));
                                command.Parameters.Add("def_sheet_count", int.Parse(xml.Element("top").Element("sheetCount").Value));
                                command.Parameters.Add("auto_gen", int.Parse(xml.Element("top").Element("autoGen").Value));
                                command.Parameters.Add("public_status", int.Parse(xml.Element("top").Element("publicStatus").Value));
                                command.Parameters.Add("mobile_save", int.Parse(xml.Element("top").Element("mobileSave").Value));
                                command.Parameters.Add("auto_select_gen", int.Parse(xml.Element("top").Element("autoSelectGen").Value));
                                command.Parameters.Add("remarks_edit", int.Parse(xml.Element("top").Element("remarksEditable").Value));
                                // The byte arrays decoded above are bound directly as binary
                                // values.
                                command.Parameters.Add("thumbnail_file", thumbnail);
                                command.Parameters.Add("background_image_file", bgImage);
                                // These output and save flags are fixed to 1 and are not read from
                                // the file.
                                command.Parameters.Add("finish_output", 1);
                                command.Parameters.Add("edit_output", 1);
                                command.Parameters.Add("mobile_report_save", 1);
                                // default(PgSqlType) matches the Add overload that takes a type,
                                // so this parameter is declared with a type and this code assigns
                                // it no value.
                                command.Parameters.Add("role_create_mode", default(PgSqlType));
                                // The server version is bound as the element text, not parsed.
                                command.Parameters.Add("server_version", xml.Element("top").Element("serverVersion").Value);
                                command.Parameters.Add("excel_output", 1);
                                // Like the settings above, each of these elements must exist and
                                // hold an integer.
                                command.Parameters.Add("can_send_mail_as_attachment", int.Parse(xml.Element("top").Element("canSendMailAsAttachment").Value));
                                command.Parameters.Add("can_open_as_pdf", int.Parse(xml.Element("top").Element("canOpenAsPdf").Value));
                                command.Parameters.Add("pic_original_resolution", int.Parse(xml.Element("top").Element("picOriginalResolution").Value));
                                command.Parameters.Add("report_copy_enable", int.Parse(xml.Element("top").Element("isReportCopy").Value));
                                command.Parameters.Add("mobile_edit_type", int.Parse(xml.Element("top").Element("mobileEditType").Value));
                                // Type and name are read from definitionFile as plain strings.
                                // Only its value child held Base64, and that was decoded above.
                                command.Parameters.Add("def_file_type", xml.Element("top").Element("definitionFile").Element("type").Value);
                                command.Parameters.Add("def_file_name", xml.Element("top").Element("definitionFile").Element("name").Value);
                                command.Parameters.Add("def_file", defFile);
                                // Blanked after defFile was decoded and before xml.ToString()
                                // below, so xml_data keeps the definition file's type and name but
                                // not its contents.
                                xml.Element("top").Element("definitionFile").Element("value").Value = string.Empty;

                                // completeMail is optional, and when the element is absent the
                                // column receives an empty string. The other top-level elements
                                // read here are required.
                                string completeMail = string.Empty;
                                if (xml.Element("top").Element("completeMail") != null)
                                {
                                    completeMail = xml.Element("top").Element("completeMail").Value;
                                }
                                command.Parameters.Add("complete_Mail", completeMail);
                                // Serialises the tree at this point, after the images, the
                                // definition file contents and the layers were stripped. Cluster
                                // defaults added later in the sheet loop change only the in-memory
                                // tree and never reach xml_data.
                                command.Parameters.Add("xml_data", xml.ToString());
                                // All ten remarks names and ten values must be present under top.
                                // Each is passed as text, and an empty element gives an empty
                                // string.
                                command.Parameters.Add("top_remarks_name1", xml.Element("top").Element("remarksName1").Value);
                                command.Parameters.Add("top_remarks_name2", xml.Element("top").Element("remarksName2").Value);
                                command.Parameters.Add("top_remarks_name3", xml.Element("top").Element("remarksName3").Value);
                                command.Parameters.Add("top_remarks_name4", xml.Element("top").Element("remarksName4").Value);
                                command.Parameters.Add("top_remarks_name5", xml.Element("top").Element("remarksName5").Value);
                                command.Parameters.Add("top_remarks_name6", xml.Element("top").Element("remarksName6").Value);
                                command.Parameters.Add("top_remarks_name7", xml.Element("top").Element("remarksName7").Value);
                                command.Parameters.Add("top_remarks_name8", xml.Element("top").Element("remarksName8").Value);
                                command.Parameters.Add("top_remarks_name9", xml.Element("top").Element("remarksName9").Value);
                                command.Parameters.Add("top_remarks_name10", xml.Element("top").Element("remarksName10").Value);
                                command.Parameters.Add("top_remarks1", xml.Element("top").Element("remarksValue1").Value);
                                command.Parameters.Add("top_remarks2", xml.Element("top").Element("remarksValue2").Value);
                                command.Parameters.Add("top_remarks3", xml.Element("top").Element("remarksValue3").Value);
                                command.Parameters.Add("top_remarks4", xml.Element("top").Element("remarksValue4").Value);
                                command.Parameters.Add("top_remarks5", xml.Element("top").Element("remarksValue5").Value);
                                command.Parameters.Add("top_remarks6", xml.Element("top").Element("remarksValue6").Value);
                                command.Parameters.Add("top_remarks7", xml.Element("top").Element("remarksValue7").Value);
                                command.Parameters.Add("top_remarks8", xml.Element("top").Element("remarksValue8").Value);
                                command.Parameters.Add("top_remarks9", xml.Element("top").Element("remarksValue9").Value);
                                command.Parameters.Add("top_remarks10", xml.Element("top").Element("remarksValue10").Value);
                                // The audit columns get fixed terminal and user literals. All of
                                // them use dtNow, which was captured once before the connection
                                // opened, so every row of every definition in this run shares one
                                // timestamp.
                                command.Parameters.Add("sys_update_term", "ConMas");
                                command.Parameters.Add("sys_update_time", dtNow);
                                command.Parameters.Add("sys_update_user", "conmasadmin");
                                command.Parameters.Add("sys_regist_term", "ConMas");
                                command.Parameters.Add("sys_regist_time", dtNow);
                                command.Parameters.Add("sys_regist_user", "conmasadmin");

                                // Inserts the top row first. Every later statement in this
                                // definition reuses the same defTopId, and all of them share this
                                // transaction.
                                command.ExecuteNonQuery();

                                //保存後、報告書作成を行うとデータが登録されないため、ROLEテーブルの報告書作成権限も追加が必要

                                sb.Clear();
                                // INSERT ... SELECT writes one def_role row for each mst_group row
                                // with deleted = 0, copying that group's own group_id and seven
                                // role flags onto the new definition. With three active groups,
                                // three rows are written; with none, nothing is inserted and no
                                // error is raised.
                                sb.Append(" INSERT INTO def_role (");
                                sb.Append("     def_top_id");              //文書形式一意ID
                                sb.Append("   , group_id");                //グループID
                                sb.Append("   , role_def_read");           //文書形式閲覧権限
                                sb.Append("   , role_def_update");         //文書形式編集権限
                                sb.Append("   , role_def_delete");         //文書形式削除権限
                                sb.Append("   , role_rep_create");         //報告書作成権限
                                sb.Append("   , role_rep_read");           //報告書閲覧権限
                                sb.Append("   , role_rep_update");         //報告書編集権限
                                sb.Append("   , role_rep_delete");         //報告書削除権限
                                sb.Append("   , sys_regist_term");         //システム項目 登録端末
                                sb.Append("   , sys_regist_user");         //システム項目 登録ユーザー
                                sb.Append("   , sys_regist_time");         //システム項目 登録日時
                                sb.Append("   , sys_update_term");         //システム項目 更新端末
                                sb.Append("   , sys_update_user");         //システム項目 更新ユーザー
                                sb.Append("   , sys_update_time)");        //システム項目 更新日時
                                sb.Append(" SELECT");
                                // Only the definition id and the audit values come from
                                // parameters; every other selected column is read from mst_group.
                                sb.Append("     :def_top_id");
                                sb.Append("   , group_id");
                                sb.Append("   , role_def_read");
                                sb.Append("   , role_def_update");
                                sb.Append("   , role_def_delete");
                                sb.Append("   , role_rep_create");
                                sb.Append("   , role_rep_read");
                                sb.Append("   , role_rep_update");
                                sb.Append("   , role_rep_delete");
                                sb.Append("   , :sys_regist_term");
                                sb.Append("   , :sys_regist_user");
                                sb.Append("   , :sys_regist_time");
                                sb.Append("   , :sys_update_term");
                                sb.Append("   , :sys_update_user");
                                sb.Append("   , :sys_update_time");
                                sb.Append(" FROM  mst_group");
                                sb.Append(" WHERE deleted = 0;");

                                // Parameters are cleared again because the previous statement's
                                // set included many names this statement does not use.
                                command.CommandText = sb.ToString();
                                command.Parameters.Clear();

                                // The defTopId is parsed again from the tree; it is the same
                                // element the top row used, so the role rows point at that row's
                                // id.
                                command.Parameters.Add("def_top_id", int.Parse(xml.Element("top").Element("defTopId").Value));
                                command.Parameters.Add("sys_update_term", "ConMas");
                                command.Parameters.Add("sys_update_time", dtNow);
                                command.Parameters.Add("sys_update_user", "conmasadmin");
                                command.Parameters.Add("sys_regist_term", "ConMas");
                                command.Parameters.Add("sys_regist_time", dtNow);
                                command.Parameters.Add("sys_regist_user", "conmasadmin");

                                command.ExecuteNonQuery();

                                sb.Clear();
                                // def_current pairs the definition id with its org id.
                                sb.Append(" INSERT INTO def_current (");
                                sb.Append("     def_top_id");       //文書形式一意ID
                                sb.Append("   , def_top_org");      //文書形式一意ID(原紙)
                                sb.Append(" ) VALUES (");
                                sb.Append("     :def_top_id");
                                sb.Append("   , :def_top_org");
                                sb.Append(" )");

                                command.CommandText = sb.ToString();
                                command.Parameters.Clear();

                                // Both values are the same defTopId, matching the def_top_id and
                                // def_top_org written to the top row.
                                command.Parameters.Add("def_top_id", int.Parse(xml.Element("top").Element("defTopId").Value));
                                command.Parameters.Add("def_top_org", int.Parse(xml.Element("top").Element("defTopId").Value));

                                command.ExecuteNonQuery();

                                //Sheet(Child)レコード登録
                                foreach (XElement sheetData in xml.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
                                {
                                    // Sheets are inserted in order of sheetNo compared as strings,
                                    // so 10 sorts before 2. The order affects only the insert
                                    // sequence, because each row carries its own def_sheet_no. A
                                    // sheet without sheetNo makes the sort key throw.
                                    sb.Clear();
                                    sb.Append("  INSERT");
                                    // One def_sheet row is written per sheet element; its child
                                    // rows follow before the next sheet starts.
                                    sb.Append("   INTO def_sheet");
                                    sb.Append("    (");
                                    sb.Append("        def_sheet_id");                   //文書形式シート一意ID
                                    sb.Append("      , def_top_id");                     //文書形式一意ID
                                    sb.Append("      , def_sheet_no");                   //シートNo
                                    sb.Append("      , def_sheet_name");                 //シート名称
                                    sb.Append("      , auto_select_gen");                //簡易報告書遷移設定
                                    sb.Append("      , import_image");                   //取込画像
                                    sb.Append("      , sheet_remarks_name1");            //項目名1
                                    sb.Append("      , sheet_remarks_name2");            //項目名2
                                    sb.Append("      , sheet_remarks_name3");            //項目名3
                                    sb.Append("      , sheet_remarks_name4");            //項目名4
                                    sb.Append("      , sheet_remarks_name5");            //項目名5
                                    sb.Append("      , sheet_remarks_name6");            //項目名6
                                    sb.Append("      , sheet_remarks_name7");            //項目名7
                                    sb.Append("      , sheet_remarks_name8");            //項目名8
                                    sb.Append("      , sheet_remarks_name9");            //項目名9
                                    sb.Append("      , sheet_remarks_name10");           //項目名10
                                    sb.Append("      , sheet_remarks1");                 //項目値1
                                    sb.Append("      , sheet_remarks2");                 //項目値2
                                    sb.Append("      , sheet_remarks3");                 //項目値3
                                    sb.Append("      , sheet_remarks4");                 //項目値4
                                    sb.Append("      , sheet_remarks5");                 //項目値5
                                    // remarks7 is listed before remarks6 in both the column list
                                    // and the placeholder list, so each column still receives its
                                    // own placeholder. Keep the two lists paired if they are
                                    // reordered.
                                    sb.Append("      , sheet_remarks7");                 //項目値7
                                    sb.Append("      , sheet_remarks6");                 //項目値6
                                    sb.Append("      , sheet_remarks8");                 //項目値8
                                    sb.Append("      , sheet_remarks9");                 //項目値9
                                    sb.Append("      , sheet_remarks10");                //項目値10
                                    sb.Append("      , sys_regist_term");                //登録端末
                                    sb.Append("      , sys_regist_user");                //登録ユーザー
                                    sb.Append("      , sys_regist_time");                //登録日時
                                    sb.Append("      , sys_update_term");                //更新端末
                                    sb.Append("      , sys_update_user");                //更新ユーザー
                                    sb.Append("      , sys_update_time");                //更新日時
                                    sb.Append("    ) VALUES (");
                                    sb.Append("        :def_sheet_id");                 //def_sheet_id
                                    sb.Append("      , :def_top_id");                   //def_top_id
                                    sb.Append("      , :def_sheet_no");                 //def_sheet_no
                                    sb.Append("      , :def_sheet_name");               //def_sheet_name
                                    sb.Append("      , :auto_select_gen");              //auto_select_gen
                                    sb.Append("      , :import_image");                 //import_image
                                    sb.Append("      , :sheet_remarks_name1");          //sheet_remarks_name1
                                    sb.Append("      , :sheet_remarks_name2");          //sheet_remarks_name2
                                    sb.Append("      , :sheet_remarks_name3");          //sheet_remarks_name3
                                    sb.Append("      , :sheet_remarks_name4");          //sheet_remarks_name4
                                    sb.Append("      , :sheet_remarks_name5");          //sheet_remarks_name5
                                    sb.Append("      , :sheet_remarks_name6");          //sheet_remarks_name6
                                    sb.Append("      , :sheet_remarks_name7");          //sheet_remarks_name7
                                    sb.Append("      , :sheet_remarks_name8");          //sheet_remarks_name8
                                    sb.Append("      , :sheet_remarks_name9");          //sheet_remarks_name9
                                    sb.Append("      , :sheet_remarks_name10");         //sheet_remarks_name10
                                    sb.Append("      , :sheet_remarks1");               //sheet_remarks1
                                    sb.Append("      , :sheet_remarks2");               //sheet_remarks2
                                    sb.Append("      , :sheet_remarks3");               //sheet_remarks3
                                    sb.Append("      , :sheet_remarks4");               //sheet_remarks4
                                    sb.Append("      , :sheet_remarks5");               //sheet_remarks5
                                    sb.Append("      , :sheet_remarks7");               //sheet_remarks7
                                    sb.Append("      , :sheet_remarks6");               //sheet_remarks6
                                    sb.Append("      , :sheet_remarks8");               //sheet_remarks8
                                    sb.Append("      , :sheet_remarks9");               //sheet_remarks9
                                    sb.Append("      , :sheet_remarks10");              //sheet_remarks10
                                    sb.Append("      , :sys_regist_term");              //sys_regist_term
                                    sb.Append("      , :sys_regist_user");              //sys_regist_user
                                    sb.Append("      , :sys_regist_time");              //sys_regist_time
                                    sb.Append("      , :sys_update_term");              //sys_update_term
                                    sb.Append("      , :sys_update_user");              //sys_update_user
                                    sb.Append("      , :sys_update_time");              //sys_update_time
                                    sb.Append("    );");

                                    command.CommandText = sb.ToString();
                                    command.Parameters.Clear();

                                    // def_sheet_id comes from the sheet's own defSheetId, not from
                                    // a sequence. It is reused below as the parent key of that
                                    // sheet's references and clusters.
                                    command.Parameters.Add("def_sheet_id", int.Parse(sheetData.Element("defSheetId").Value));
                                    command.Parameters.Add("def_top_id", int.Parse(xml.Element("top").Element("defTopId").Value));
                                    command.Parameters.Add("def_sheet_no", int.Parse(sheetData.Element("sheetNo").Value));
                                    // The sheet name and the remarks are bound as text; each
                                    // element must be present under the sheet.
                                    command.Parameters.Add("def_sheet_name", sheetData.Element("defSheetName").Value);
                                    command.Parameters.Add("auto_select_gen", int.Parse(sheetData.Element("autoSelectGen").Value));
                                    command.Parameters.Add("sheet_remarks_name1", sheetData.Element("remarksName1").Value);
                                    command.Parameters.Add("sheet_remarks_name2", sheetData.Element("remarksName2").Value);
                                    command.Parameters.Add("sheet_remarks_name3", sheetData.Element("remarksName3").Value);
                                    command.Parameters.Add("sheet_remarks_name4", sheetData.Element("remarksName4").Value);
                                    command.Parameters.Add("sheet_remarks_name5", sheetData.Element("remarksName5").Value);
                                    command.Parameters.Add("sheet_remarks_name6", sheetData.Element("remarksName6").Value);
                                    command.Parameters.Add("sheet_remarks_name7", sheetData.Element("remarksName7").Value);
                                    command.Parameters.Add("sheet_remarks_name8", sheetData.Element("remarksName8").Value);
                                    command.Parameters.Add("sheet_remarks_name9", sheetData.Element("remarksName9").Value);
                                    command.Parameters.Add("sheet_remarks_name10", sheetData.Element("remarksName10").Value);
                                    // Bound by name, so the swapped 7/6 order in the statement
                                    // does not change which value lands in which column.
                                    command.Parameters.Add("sheet_remarks1", sheetData.Element("remarksValue1").Value);
                                    command.Parameters.Add("sheet_remarks2", sheetData.Element("remarksValue2").Value);
                                    command.Parameters.Add("sheet_remarks3", sheetData.Element("remarksValue3").Value);
                                    command.Parameters.Add("sheet_remarks4", sheetData.Element("remarksValue4").Value);
                                    command.Parameters.Add("sheet_remarks5", sheetData.Element("remarksValue5").Value);
                                    command.Parameters.Add("sheet_remarks6", sheetData.Element("remarksValue6").Value);
                                    command.Parameters.Add("sheet_remarks7", sheetData.Element("remarksValue7").Value);
                                    command.Parameters.Add("sheet_remarks8", sheetData.Element("remarksValue8").Value);
                                    command.Parameters.Add("sheet_remarks9", sheetData.Element("remarksValue9").Value);
                                    command.Parameters.Add("sheet_remarks10", sheetData.Element("remarksValue10").Value);
                                    // As with role_create_mode, the type-only overload leaves this
                                    // parameter without a value assigned by this code.
                                    command.Parameters.Add("import_image", default(PgSqlType));
                                    command.Parameters.Add("sys_update_term", "ConMas");
                                    command.Parameters.Add("sys_update_time", dtNow);
                                    command.Parameters.Add("sys_update_user", "conmasadmin");
                                    command.Parameters.Add("sys_regist_term", "ConMas");
                                    command.Parameters.Add("sys_regist_time", dtNow);
                                    command.Parameters.Add("sys_regist_user", "conmasadmin");

                                    command.ExecuteNonQuery();


                                    //Reference(Child:2nd)レコード登録
                                    if (sheetData.Element("references") != null && sheetData.Element("references").Element("reference") != null)
                                    {
                                        // Numbering restarts at 1 for each sheet and follows
                                        // document order, not any id stored in the XML.
                                        int seqNo = 1;

                                        foreach (XElement referData in sheetData.Element("references").Elements("reference"))
                                        {
                                            sb.Clear();
                                            sb.Append(" INSERT INTO def_reference (");
                                            sb.Append("     def_sheet_id");     //文書形式シート一意ID
                                            sb.Append("   , reference_id");     //リファレンスID
                                            sb.Append("   , reference_type");   //リファレンスタイプ
                                            sb.Append("   , reference_name");   //リファレンス名称
                                            sb.Append("   , reference_value");  //リファレンス値
                                            sb.Append("   , diplay_number");    //表示順
                                            sb.Append("   , sys_regist_term");  //システム項目 登録端末
                                            sb.Append("   , sys_regist_user");  //システム項目 登録ユーザー
                                            sb.Append("   , sys_regist_time");  //システム項目 登録日時
                                            sb.Append("   , sys_update_term");  //システム項目 更新端末
                                            sb.Append("   , sys_update_user");  //システム項目 更新ユーザー
                                            sb.Append("   , sys_update_time");  //システム項目 更新日時
                                            sb.Append("   ) VALUES (");
                                            sb.Append("     :def_sheet_id");
                                            sb.Append("   , :reference_id");
                                            sb.Append("   , :reference_type");
                                            sb.Append("   , :reference_name");
                                            sb.Append("   , :reference_value");
                                            // The :reference_id placeholder appears twice, so
                                            // diplay_number receives the same value as
                                            // reference_id. For three references, both columns get
                                            // 1, 2 and 3.
                                            sb.Append("   , :reference_id");
                                            sb.Append("   , :sys_regist_term");
                                            sb.Append("   , :sys_regist_user");
                                            sb.Append("   , :sys_regist_time");
                                            sb.Append("   , :sys_update_term");
                                            sb.Append("   , :sys_update_user");
                                            sb.Append("   , :sys_update_time");
                                            sb.Append("   );");

                                            command.CommandText = sb.ToString();
                                            command.Parameters.Clear();

                                            // Same parent key as the sheet row just inserted,
                                            // taken again from the sheet element.
                                            command.Parameters.Add("def_sheet_id", int.Parse(sheetData.Element("defSheetId").Value));
                                            command.Parameters.Add("reference_id", seqNo);
                                            // type, name and value are stored as text. Each child
                                            // must exist, or reading Value throws and the
                                            // definition rolls back.
                                            command.Parameters.Add("reference_type", referData.Element("type").Value);
                                            command.Parameters.Add("reference_name", referData.Element("name").Value);
                                            command.Parameters.Add("reference_value", referData.Element("value").Value);

                                            command.Parameters.Add("sys_update_term", "ConMas");
                                            command.Parameters.Add("sys_update_time", dtNow);
                                            command.Parameters.Add("sys_update_user", "conmasadmin");
                                            command.Parameters.Add("sys_regist_term", "ConMas");
                                            command.Parameters.Add("sys_regist_time", dtNow);
                                            command.Parameters.Add("sys_regist_user", "conmasadmin");

                                            command.ExecuteNonQuery();

                                            // Incremented only after a successful insert. An
                                            // exception leaves the loop, and the catch rolls back
                                            // the whole definition.
                                            seqNo = seqNo + 1;
                                        }
                                    }

                                    //Cluster(Child:2nd)レコード登録
                                    foreach (XElement clusterData in sheetData.Element("clusters").Elements("cluster").OrderBy(cls => cls.Element("clusterId").Value))
                                    {

                                        // Clusters are ordered by clusterId compared as strings,
                                        // so 10 comes before 9. A sheet without a clusters element
                                        // makes the loop header throw, and the definition rolls
                                        // back.
                                        sb.Clear();
                                        sb.Append(" INSERT");
                                        // One def_cluster row per cluster, keyed by the sheet id
                                        // together with the cluster id.
                                        sb.Append("  INTO def_cluster(");
                                        sb.Append("       def_sheet_id");                   //文書形式シート一意ID
                                        sb.Append("     , cluster_id");                     //クラスターID
                                        sb.Append("     , cluster_name");                   //クラスター名称
                                        sb.Append("     , cluster_type");                   //クラスター種別
                                        sb.Append("     , input_parameter");                //入力パラメーター
                                        sb.Append("     , left_position");                  //左位置
                                        sb.Append("     , right_position");                 //右位置
                                        sb.Append("     , top_position");                   //上位置
                                        sb.Append("     , bottom_position");                //下位置
                                        sb.Append("     , cluster_remarks1");               //項目値1
                                        sb.Append("     , cluster_remarks2");               //項目値2
                                        sb.Append("     , cluster_remarks3");               //項目値3
                                        sb.Append("     , cluster_remarks4");               //項目値4
                                        sb.Append("     , cluster_remarks5");               //項目値5
                                        sb.Append("     , cluster_remarks6");               //項目値6
                                        sb.Append("     , cluster_remarks7");               //項目値7
                                        sb.Append("     , cluster_remarks8");               //項目値8
                                        sb.Append("     , cluster_remarks9");               //項目値9
                                        sb.Append("     , cluster_remarks10");              //項目値10
                                        sb.Append("     , apply_mail");                     //作業依頼メール設定
                                        sb.Append("     , approve_mail");                   //作業完了依頼メール設定
                                        sb.Append("     , remand_mail");                    //作業差戻メール設定
                                        sb.Append("     , change_mail");                    //上長変更メール設定
                                        sb.Append("     , cell_addr");                      //セル結合番地
                                        sb.Append("     , sys_regist_term");                //システム項目 登録端末
                                        sb.Append("     , sys_regist_user");                //システム項目 登録ユーザー
                                        sb.Append("     , sys_regist_time");                //システム項目 登録日時
                                        sb.Append("     , sys_update_term");                //システム項目 更新端末
                                        sb.Append("     , sys_update_user");                //システム項目 更新ユーザー
                                        sb.Append("     , sys_update_time");                //システム項目 更新日時
                                        sb.Append("   ) VALUES (");
                                        sb.Append("       :def_sheet_id");
                                        sb.Append("     , :cluster_id");
                                        sb.Append("     , :cluster_name");
                                        sb.Append("     , :cluster_type");
                                        sb.Append("     , :input_parameter");
                                        sb.Append("     , :left_position");
                                        sb.Append("     , :right_position");
                                        sb.Append("     , :top_position");
                                        sb.Append("     , :bottom_position");
                                        sb.Append("     , :cluster_remarks1");
                                        sb.Append("     , :cluster_remarks2");
                                        sb.Append("     , :cluster_remarks3");
                                        sb.Append("     , :cluster_remarks4");
                                        sb.Append("     , :cluster_remarks5");
                                        sb.Append("     , :cluster_remarks6");
                                        sb.Append("     , :cluster_remarks7");
                                        sb.Append("     , :cluster_remarks8");
                                        sb.Append("     , :cluster_remarks9");
                                        sb.Append("     , :cluster_remarks10");
                                        sb.Append("     , :apply_mail");
                                        sb.Append("     , :approve_mail");
                                        sb.Append("     , :remand_mail");
                                        sb.Append("     , :change_mail");
                                        sb.Append("     , :cell_addr");
                                        sb.Append("     , :sys_regist_term");
                                        sb.Append("     , :sys_regist_user");
                                        sb.Append("     , :sys_regist_time");
                                        sb.Append("     , :sys_update_term");
                                        sb.Append("     , :sys_update_user");
                                        sb.Append("     , :sys_update_time");
                                        sb.Append("   );");

                                        command.CommandText = sb.ToString();
                                        command.Parameters.Clear();
                                        // Clearing an already empty collection again has no
                                        // further effect.
                                        command.Parameters.Clear();


                                        // Parent key taken from the enclosing sheet, the same
                                        // value used for its def_sheet row.
                                        command.Parameters.Add("def_sheet_id", int.Parse(sheetData.Element("defSheetId").Value));
                                        // Parsed to an integer for the column, although the loop
                                        // ordering used the raw text.
                                        command.Parameters.Add("cluster_id", int.Parse(clusterData.Element("clusterId").Value));
                                        // Name, type and input parameters are bound as element
                                        // text; each of these elements is required.
                                        command.Parameters.Add("cluster_name", clusterData.Element("name").Value);
                                        command.Parameters.Add("cluster_type", clusterData.Element("type").Value);
                                        command.Parameters.Add("input_parameter", clusterData.Element("inputParameters").Value);
                                        // Positions are bound as the raw element strings and are
                                        // not parsed to numbers here.
                                        command.Parameters.Add("left_position", clusterData.Element("left").Value);
                                        command.Parameters.Add("right_position", clusterData.Element("right").Value);
                                        command.Parameters.Add("top_position", clusterData.Element("top").Value);
                                        command.Parameters.Add("bottom_position", clusterData.Element("bottom").Value);

                                        // Only remarksValue1 is checked. When it is absent, all
                                        // ten are appended empty, so a cluster carries either none
                                        // or all ten of them; one that has remarksValue1 but lacks
                                        // a later one still throws below.
                                        if (clusterData.Element("remarksValue1") == null)
                                        {
                                            clusterData.Add(new XElement("remarksValue1", string.Empty));
                                            clusterData.Add(new XElement("remarksValue2", string.Empty));
                                            clusterData.Add(new XElement("remarksValue3", string.Empty));
                                            clusterData.Add(new XElement("remarksValue4", string.Empty));
                                            clusterData.Add(new XElement("remarksValue5", string.Empty));
                                            clusterData.Add(new XElement("remarksValue6", string.Empty));
                                            clusterData.Add(new XElement("remarksValue7", string.Empty));
                                            clusterData.Add(new XElement("remarksValue8", string.Empty));
                                            clusterData.Add(new XElement("remarksValue9", string.Empty));
                                            clusterData.Add(new XElement("remarksValue10", string.Empty));
                                        }

                                        // Each value is read as text, so an element added just
                                        // above yields an empty string.
                                        command.Parameters.Add("cluster_remarks1", clusterData.Element("remarksValue1").Value);
                                        command.Parameters.Add("cluster_remarks2", clusterData.Element("remarksValue2").Value);
                                        command.Parameters.Add("cluster_remarks3", clusterData.Element("remarksValue3").Value);
                                        command.Parameters.Add("cluster_remarks4", clusterData.Element("remarksValue4").Value);
                                        command.Parameters.Add("cluster_remarks5", clusterData.Element("remarksValue5").Value);
                                        command.Parameters.Add("cluster_remarks6", clusterData.Element("remarksValue6").Value);
                                        command.Parameters.Add("cluster_remarks7", clusterData.Element("remarksValue7").Value);
                                        command.Parameters.Add("cluster_remarks8", clusterData.Element("remarksValue8").Value);
                                        command.Parameters.Add("cluster_remarks9", clusterData.Element("remarksValue9").Value);
                                        command.Parameters.Add("cluster_remarks10", clusterData.Element("remarksValue10").Value);


                                        // Builds any missing part of the management/mail path,
                                        // including the apply, approve, remand and change
                                        // elements, as empty elements. A cluster without mail
                                        // settings then stores empty strings in the four mail
                                        // columns instead of throwing.
                                        if (clusterData.Element("management") == null)
                                        {
                                            clusterData.Add(new XElement("management"));
                                        }

                                        if (clusterData.Element("management").Element("mail") == null)
                                        {
                                            clusterData.Element("management").Add(new XElement("mail"));
                                        }

                                        if (clusterData.Element("management").Element("mail") == null)
                                        {
                                            clusterData.Element("management").Add(new XElement("mail"));
                                        }

                                        if (clusterData.Element("management").Element("mail").Element("apply") == null)
                                        {
                                            clusterData.Element("management").Element("mail").Add(new XElement("apply"));
                                        }

                                        if (clusterData.Element("management").Element("mail").Element("approve") == null)
                                        {
                                            clusterData.Element("management").Element("mail").Add(new XElement("approve"));
                                        }

                                        if (clusterData.Element("management").Element("mail").Element("remand") == null)
                                        {
                                            clusterData.Element("management").Element("mail").Add(new XElement("remand"));
                                        }

                                        if (clusterData.Element("management").Element("mail").Element("change") == null)
                                        {
                                            clusterData.Element("management").Element("mail").Add(new XElement("change"));
                                        }

                                        // These are read only after the checks above make sure the
                                        // path exists. Each Value returns the element's text,
                                        // which is empty for elements just added.
                                        command.Parameters.Add("apply_mail", clusterData.Element("management").Element("mail").Element("apply").Value);
                                        command.Parameters.Add("approve_mail", clusterData.Element("management").Element("mail").Element("approve").Value);
                                        command.Parameters.Add("remand_mail", clusterData.Element("management").Element("mail").Element("remand").Value);
                                        command.Parameters.Add("change_mail", clusterData.Element("management").Element("mail").Element("change").Value);

                                        // cellAddress is optional in the same way, and a missing
                                        // one yields an empty cell_addr.
                                        if (clusterData.Element("cellAddress") == null)
                                        {
                                            clusterData.Add(new XElement("cellAddress"));
                                        }

                                        command.Parameters.Add("cell_addr", clusterData.Element("cellAddress").Value);
                                        // Same fixed audit literals and shared dtNow timestamp as
                                        // every other row.
                                        command.Parameters.Add("sys_update_term", "ConMas");
                                        command.Parameters.Add("sys_update_time", dtNow);
                                        command.Parameters.Add("sys_update_user", "conmasadmin");
                                        command.Parameters.Add("sys_regist_term", "ConMas");
                                        command.Parameters.Add("sys_regist_time", dtNow);
                                        command.Parameters.Add("sys_regist_user", "conmasadmin");

                                        // A failure here rolls back every row already inserted for
                                        // this definition, the top row included.
                                        command.ExecuteNonQuery();

                                    }
                                }

                                #endregion

                                // Reached only when every statement for this definition succeeded,
                                // and commits all of its rows together.
                                conn.Commit();
                                // Progress moves only on commit, so the count label shows how many
                                // definitions were committed.
                                progressBar1.Value = progressBar1.Value + 1;
                                countLabel.Text = progressBar1.Value.ToString();
                                countLabel.Update();

                                // Lets the form process pending messages, so the bar and labels
                                // repaint between definitions while this method holds the UI
                                // thread.
                                Application.DoEvents();
                            }
                            catch (Exception e)
                            {
                                // Logs the full exception text, stack trace included, before
                                // undoing this definition's inserts. The exception is not
                                // rethrown, so the loop continues with the next id. If Rollback
                                // itself throws, that exception escapes to the outer catch.
                                WriteLog(e.ToString());
                                conn.Rollback();
                            }
                        }
                    }
                }

                // Runs after the connection is disposed, whether or not any definitions failed. An
                // exception here goes to the outer catch.
                ExecuteScript(@"DefFile\scriptsCustomMasterBuild.xml");

            }
            catch (Exception e)
            {
                // Passes the exception on to the caller, which must handle failures in opening the
                // connection, in the progress controls or in the script.
                throw e;
            }
        }

        
    }
        #endregion
}

/*
 * Registers six sample form definitions in a PostgreSQL database, one form per id. For each id it
 * loads an XML definition, a PDF background and an xlsx workbook from the DefFile folder. It
 * inserts one def_top row, one def_role row per non-deleted group, one def_current row, and then
 * def_sheet, def_reference and def_cluster rows for every sheet, reference and cluster in the XML.
 * Each form runs in its own transaction on one shared connection and command, so a failing form is
 * logged and rolled back while the remaining forms still proceed. The progress bar and count
 * labels on the form advance by one after each committed form.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using Devart.Data.PostgreSql;
using System.Drawing;

namespace ImageConverter
{
    /// <summary>
    /// ConMasアプリのメインフォーム。
    /// </summary>
    public partial class ConMasUpdater : Form
    {
        /// <summary>
        /// サンプル定義をデータベースに登録する（V3.0用）。
        /// </summary>
        private void BuiltDefV30()
        {
            // The outer try only covers failures outside the per-form loop, such as opening the
            // connection or building the command; these reach the caller. Failures inside a single
            // form are caught and handled further down, so they never get here.
            try
            {
                // Runs before any work is done and before the progress maximum is set below, so
                // the progress display is prepared first.
                this.InitProgress();

                // Declared outside the loop and reassigned for every form. The insert statements
                // after the def_top insert keep reading values from whichever tree was loaded
                // last.
                XElement xml = null;
                // The ids of the forms to register, processed in this order. Each id selects the
                // three input files and the workbook file name in xlsNames, so every id here needs
                // a matching xlsNames entry. A missing entry would throw KeyNotFoundException
                // inside that form's transaction and roll it back.
                List<int> defIds = new List<int>();
                defIds.Add(31);
                defIds.Add(32);
                defIds.Add(33);
                defIds.Add(34);
                defIds.Add(35);
                defIds.Add(36);

                // Maps each form id to the workbook name that is written both to def_file_name and
                // to definitionFile/name in the stored XML. The name is only a label; the workbook
                // bytes are read from DefFile\{id}.xlsx, not from a file with this name.
                var xlsNames = new Dictionary<int, string>();
                xlsNames.Add(31, @"[sample]安全パトロールチェック.xlsx");
                xlsNames.Add(32, "sampleFreeDraw.xlsx");
                xlsNames.Add(33, @"アンケート用紙ConMas_クラウドEXPO 2013.05.xlsx");
                xlsNames.Add(34, @"[V3.1_sample]注文書経理入庫票.xlsx");
                xlsNames.Add(35, @"[V3.1_Sample]不具合報告&品質対策シート.xlsx");
                xlsNames.Add(36, @"[V3.1_Sample]全インプットサンプル.xlsx");

                // Path templates filled with the form id. For id 31 they give DefFile\31.xml,
                // DefFile\31.pdf and DefFile\31.xlsx. Because the paths are relative, they are
                // resolved against the process's current directory.
                string xmlUrl = @"DefFile\{0}.xml";
                string pdfUrl = @"DefFile\{0}.pdf";
                string defUrl = @"DefFile\{0}.xlsx";

                // Taken once, so every row written in this run, for all six forms, gets the same
                // registration and update time.
                DateTime nowTime = DateTime.Now;
                // One connection serves all six forms. The using block closes it when the method
                // leaves, whether it returns normally or throws.
                using (PgSqlConnection conn = new PgSqlConnection(this._connectionString))
                {
                    conn.Open();

                    using (PgSqlCommand comm = new PgSqlCommand())
                    {
                        // A single command object is reused for every statement. Before each
                        // statement its CommandText is replaced and its Parameters are cleared, so
                        // no parameter carries over from one insert to the next.
                        comm.Connection = conn;
                        comm.CommandType = CommandType.Text;

                        // The maximum is fixed at 6 to match the six ids in defIds. The bar goes
                        // up only after a successful commit, so a failed form leaves it below the
                        // maximum.
                        this.progressBar1.Maximum = 6;
                        this.totalLabel.Text = this.progressBar1.Maximum.ToString();
                        this.totalLabel.Update();

                        // Loops over the forms one at a time. All the DB work for one form runs
                        // between BeginTransaction and either Commit or Rollback.
                        foreach (int defId in defIds)
                        {
                            // Opens the transaction for this form only. Every insert below, from
                            // def_top to the last def_cluster, commits or rolls back together.
                            conn.BeginTransaction();

                            try
                            {
                                // Cleared before loading so that, if Load throws, the variable no
                                // longer holds the previous form's tree.
                                xml = null;
                                // Loads DefFile\{defId}.xml. A missing or malformed file throws
                                // here, which skips this form through the catch block and rolls
                                // back its (still empty) transaction.
                                xml = XElement.Load(string.Format(xmlUrl,defId));
                                StringBuilder sb = new StringBuilder();
                                sb.Clear();
                                    #region [def_topの追加・更新]
                                    // The def_top insert uses colon-prefixed named parameters. The
                                    // values are bound by name further down, so the order in which
                                    // they are added does not have to match the column order here.
                                    sb.Append("  INSERT");
                                    sb.Append("   INTO def_top (");
                                    sb.Append("     def_top_id");
                                    sb.Append("   , def_top_org");
                                    sb.Append("   , rev_no");
                                    sb.Append("   , def_top_name");
                                    sb.Append("   , report_type");
                                    sb.Append("   , def_sheet_count");
                                    sb.Append("   , auto_gen");
                                    sb.Append("   , public_status");
                                    sb.Append("   , mobile_save");
                                    sb.Append("   , mobile_report_save");
                                    sb.Append("   , auto_select_gen");
                                    sb.Append("   , remarks_edit");
                                    sb.Append("   , thumbnail_file");
                                    sb.Append("   , background_image_file");
                                    sb.Append("   , def_file_type");
                                    sb.Append("   , def_file_name");
                                    sb.Append("   , def_file");
                                    sb.Append("   , complete_Mail");
                                    sb.Append("   , finish_output");
                                    sb.Append("   , edit_output");
                                    sb.Append("   , xml_data");
                                    sb.Append("   , top_remarks_name1");
                                    sb.Append("   , top_remarks_name2");
                                    sb.Append("   , top_remarks_name3");
                                    sb.Append("   , top_remarks_name4");
                                    sb.Append("   , top_remarks_name5");
                                    sb.Append("   , top_remarks_name6");
                                    sb.Append("   , top_remarks_name7");
                                    sb.Append("   , top_remarks_name8");
                                    sb.Append("   , top_remarks_name9");
                                    sb.Append("   , top_remarks_name10");
                                    sb.Append("   , top_remarks1");
                                    sb.Append("   , top_remarks2");
                                    sb.Append("   , top_remarks3");
                                    sb.Append("   , top_remarks4");
                                    sb.Append("   , top_remarks5");
                                    sb.Append("   , top_remarks6");
                                    sb.Append("   , top_remarks7");
                                    sb.Append("   , top_remarks8");
                                    sb.Append("   , top_remarks9");
                                    sb.Append("   , top_remarks10");
                                    sb.Append("   , sys_regist_term");
                                    sb.Append("   , sys_regist_user");
                                    sb.Append("   , sys_regist_time");
                                    sb.Append("   , sys_update_term");
                                    sb.Append("   , sys_update_user");
                                    sb.Append("   , sys_update_time");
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

                                    // The background PDF is stored as raw bytes in
                                    // background_image_file. A missing file raises an error,
                                    // which rolls back this form.
                                    byte[] backgroundFile = null;
                                    using (FileStream fs = new FileStream(string.Format(pdfUrl, defId), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                                    {
                                        backgroundFile = new byte[fs.Length];
                                        fs.Read(backgroundFile, 0, backgroundFile.Length);
                                        fs.Close();
                                    }

                                    // The spreadsheet is read the same way as the PDF and goes
                                    // into def_file. A missing file here also raises an error,
                                    // which rolls back this form.
                                    byte[] defFile = null;
                                    using (FileStream fs = new FileStream(string.Format(defUrl, defId), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                                    {
                                        defFile = new byte[fs.Length];
                                        fs.Read(defFile, 0, defFile.Length);
                                        fs.Close();
                                    }

                                    //サムネイル差異を吸収
                                    byte[] thmbnailFile = Convert.FromBase64String(xml.Element("top").Element("thumbnail").Value);
                                    // The thumbnail is taken out as bytes for thumbnail_file and
                                    // then blanked in the tree. As a result the Base64 text is not
                                    // repeated inside xml_data, which is serialized later from
                                    // this same tree.
                                    xml.Element("top").Element("thumbnail").Value = string.Empty;

                                    //クラスター中途データ情報はDB化するが、クラスター情報はXMLで使用するため２重更新とする
                                    foreach (XElement sh in xml.Element("top").Element("sheets").Elements("sheet"))
                                    {
                                        // Sheets without a layers element are left alone. Removing
                                        // the element changes the in-memory tree only, so the
                                        // layers are missing from the xml_data text stored below.
                                        if (sh.Element("layers") != null)
                                        {
                                            sh.Element("layers").Remove();
                                        }
                                    }

                                    // The SQL text is set and the parameters are rebuilt from
                                    // scratch for the def_top insert. The XML values read here all
                                    // come from the top element, which must be present, or a
                                    // NullReferenceException rolls back the form.
                                    comm.CommandText = sb.ToString();
                                    comm.Parameters.Clear();
                                    // Both def_top_id and def_top_org come from the XML's
                                    // defTopId, not from the loop's defId. For example,
                                    // DefFile\31.xml could declare a different id, and that id is
                                    // the one used for every child row of this form.
                                    comm.Parameters.Add("def_top_id", int.Parse(xml.Element("top").Element("defTopId").Value));
                                    comm.Parameters.Add("def_top_org", int.Parse(xml.Element("top").Element("defTopId").Value));
                                    // rev_no is fixed at 1, so each form is registered as its
                                    // first revision.
                                    comm.Parameters.Add("rev_no", 1);
                                    comm.Parameters.Add("def_top_name", xml.Element("top").Element("defTopName").Value);
                                    // These flags must hold integer text. A missing element throws
                                    // NullReferenceException and non-numeric text throws
                                    // FormatException; either one aborts and rolls back this form.
                                    comm.Parameters.Add("report_type", int.Parse(xml.Element("top").Element("reportType").Value));
                                    comm.Parameters.Add("def_sheet_count", int.Parse(xml.Element("top").Element("sheetCount").Value));
                                    comm.Parameters.Add("auto_gen", int.Parse(xml.Element("top").Element("autoGen").Value));
                                    comm.Parameters.Add("public_status", int.Parse(xml.Element("top").Element("publicStatus").Value));
                                    comm.Parameters.Add("mobile_save", int.Parse(xml.Element("top").Element("mobileSave").Value));
                                    comm.Parameters.Add("auto_select_gen", int.Parse(xml.Element("top").Element("autoSelectGen").Value));
                                    comm.Parameters.Add("remarks_edit", int.Parse(xml.Element("top").Element("remarksEditable").Value));
                            
                                    comm.Parameters.Add("thumbnail_file", thmbnailFile);
                                    comm.Parameters.Add("background_image_file", backgroundFile);
                                    // finish_output, edit_output and mobile_report_save are always
                                    // set to 1 here, whatever the XML holds.
                                    comm.Parameters.Add("finish_output",1);
                                    comm.Parameters.Add("edit_output", 1);
                                    comm.Parameters.Add("mobile_report_save", 1);
                                    // An XML that has no definitionFile element gets one with type
                                    // xlsx, the mapped name and an empty value. In both cases the
                                    // next two lines then set the type and name, so the stored XML
                                    // always names the workbook from xlsNames.
                                    if(xml.Element("top").Element("definitionFile") == null)
                                    {
                                        xml.Element("top").Add(new XElement("definitionFile", new XElement("type", "xlsx"), new XElement("name", xlsNames[defId]), new XElement("value")));
                                    }
                                    xml.Element("top").Element("definitionFile").Element("type").Value = "xlsx";
                                    xml.Element("top").Element("definitionFile").Element("name").Value = xlsNames[defId];
                                    // The workbook bytes read from DefFile\{id}.xlsx go into
                                    // def_file. The XML keeps only the type and name, because its
                                    // value is emptied on the next line.
                                    comm.Parameters.Add("def_file_type", "xlsx");
                                    comm.Parameters.Add("def_file_name", xlsNames[defId]);
                                    comm.Parameters.Add("def_file", defFile);
                                    xml.Element("top").Element("definitionFile").Element("value").Value = string.Empty;//XMLの容量を小さくする

                                    // completeMail is optional in the XML. When the element is
                                    // absent, an empty string is stored instead of raising an
                                    // error.
                                    string completeMail = string.Empty;
                                    if (xml.Element("top").Element("completeMail") != null)
                                    {
                                        completeMail = xml.Element("top").Element("completeMail").Value;
                                    }
                                    comm.Parameters.Add("complete_Mail", completeMail);

                                    // The tree is serialized at this point. Elements that are
                                    // cleared or removed before this line (thumbnail, layers, the
                                    // definitionFile value) are absent or empty in xml_data.
                                    // Elements that the cluster loop adds later (remarksValue,
                                    // management/mail, cellAddress) are not part of the stored
                                    // text.
                                    comm.Parameters.Add("xml_data", xml.ToString());

                                    // All ten remarksName and ten remarksValue elements are
                                    // required under top. Any missing one throws and rolls back
                                    // the form; elements that are present but empty are stored as
                                    // empty strings.
                                    comm.Parameters.Add("top_remarks_name1", xml.Element("top").Element("remarksName1").Value);
                                    comm.Parameters.Add("top_remarks_name2", xml.Element("top").Element("remarksName2").Value);
                                    comm.Parameters.Add("top_remarks_name3", xml.Element("top").Element("remarksName3").Value);
                                    comm.Parameters.Add("top_remarks_name4", xml.Element("top").Element("remarksName4").Value);
                                    comm.Parameters.Add("top_remarks_name5", xml.Element("top").Element("remarksName5").Value);
                                    comm.Parameters.Add("top_remarks_name6", xml.Element("top").Element("remarksName6").Value);
                                    comm.Parameters.Add("top_remarks_name7", xml.Element("top").Element("remarksName7").Value);
                                    comm.Parameters.Add("top_remarks_name8", xml.Element("top").Element("remarksName8").Value);
                                    comm.Parameters.Add("top_remarks_name9", xml.Element("top").Element("remarksName9").Value);
                                    comm.Parameters.Add("top_remarks_name10", xml.Element("top").Element("remarksName10").Value);
                                    comm.Parameters.Add("top_remarks1", xml.Element("top").Element("remarksValue1").Value);
                                    comm.Parameters.Add("top_remarks2", xml.Element("top").Element("remarksValue2").Value);
                                    comm.Parameters.Add("top_remarks3", xml.Element("top").Element("remarksValue3").Value);
                                    comm.Parameters.Add("top_remarks4", xml.Element("top").Element("remarksValue4").Value);
                                    comm.Parameters.Add("top_remarks5", xml.Element("top").Element("remarksValue5").Value);
                                    comm.Parameters.Add("top_remarks6", xml.Element("top").Element("remarksValue6").Value);
                                    comm.Parameters.Add("top_remarks7", xml.Element("top").Element("remarksValue7").Value);
                                    comm.Parameters.Add("top_remarks8", xml.Element("top").Element("remarksValue8").Value);
                                    comm.Parameters.Add("top_remarks9", xml.Element("top").Element("remarksValue9").Value);
                                    comm.Parameters.Add("top_remarks10", xml.Element("top").Element("remarksValue10").Value);
                                    // Audit columns. The terminal and user are fixed literals and
                                    // both times use nowTime, so the registration and update
                                    // stamps are equal for a freshly inserted row.
                                    comm.Parameters.Add("sys_update_term", "ConMas");
                                    comm.Parameters.Add("sys_update_time", nowTime);
                                    comm.Parameters.Add("sys_update_user", "conmasadmin");
                                    comm.Parameters.Add("sys_regist_term", "ConMas");
                                    comm.Parameters.Add("sys_regist_time", nowTime);
                                    comm.Parameters.Add("sys_regist_user", "conmasadmin");

                                    // Writes the single def_top row. If the insert is rejected,
                                    // for example by a constraint, control jumps to the catch
                                    // block and nothing of this form is kept.
                                    comm.ExecuteNonQuery();
                                    #endregion def_topの追加・更新
                                    #region def_roleの追加・更新
                                // Grants the new form one def_role row per non-deleted group in
                                // mst_group, copying that group's own permission flags. With no
                                // matching groups the statement inserts zero rows and no error is
                                // raised.
                                sb.Clear();
                                sb.Append(" INSERT INTO def_role (");
                                sb.Append("     def_top_id");
                                sb.Append("   , group_id");
                                sb.Append("   , role_def_read");
                                sb.Append("   , role_def_update");
                                sb.Append("   , role_def_delete");
                                sb.Append("   , role_rep_create");
                                sb.Append("   , role_rep_read");
                                sb.Append("   , role_rep_update");
                                sb.Append("   , role_rep_delete");
                                sb.Append("   , sys_regist_term");
                                sb.Append("   , sys_regist_user");
                                sb.Append("   , sys_regist_time");
                                sb.Append("   , sys_update_term");
                                sb.Append("   , sys_update_user");
                                sb.Append("   , sys_update_time)");
                                sb.Append(" SELECT");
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
                                sb.Append(" WHERE deleted = 0;;");
                                comm.CommandText = sb.ToString();
                                comm.Parameters.Clear();
                                // Only def_top_id and the audit values are bound as parameters.
                                // The other columns are taken from mst_group by the SELECT itself.
                                comm.Parameters.Add("def_top_id", int.Parse(xml.Element("top").Element("defTopId").Value));
                                comm.Parameters.Add("sys_update_term", "ConMas");
                                comm.Parameters.Add("sys_update_time", nowTime);
                                comm.Parameters.Add("sys_update_user", "conmasadmin");
                                comm.Parameters.Add("sys_regist_term", "ConMas");
                                comm.Parameters.Add("sys_regist_time", nowTime);
                                comm.Parameters.Add("sys_regist_user", "conmasadmin");
                                // With three non-deleted groups, for example, this single
                                // execution inserts three def_role rows, all carrying the same
                                // def_top_id and audit stamps.
                                comm.ExecuteNonQuery();
                                #endregion def_roleの追加・更新

                                    #region def_currentの追加・更新

                                    // Records the form in def_current with def_top_id and
                                    // def_top_org equal, both taken from the XML's defTopId just
                                    // like the def_top row.
                                    sb.Clear();
                                    sb.Append(" INSERT INTO def_current (");
                                    sb.Append("     def_top_id");
                                    sb.Append("   , def_top_org");
                                    sb.Append(" ) VALUES (");
                                    sb.Append("     :def_top_id");
                                    sb.Append("   , :def_top_org");
                                    sb.Append(" )");
                                    comm.CommandText = sb.ToString();
                                    comm.Parameters.Clear();
                                    comm.Parameters.Add("def_top_id", int.Parse(xml.Element("top").Element("defTopId").Value));
                                    comm.Parameters.Add("def_top_org", int.Parse(xml.Element("top").Element("defTopId").Value));
                                    // Must run inside the same transaction as def_top, so that a
                                    // later sheet or cluster failure also removes this row.
                                    comm.ExecuteNonQuery();
                                    #endregion def_currentの追加・更新

                                    // Sheets are visited in order of the sheetNo element's text.
                                    // Each sheet must contain sheetNo, defSheetId, defSheetName,
                                    // autoSelectGen, ten remarksName and ten remarksValue
                                    // elements, and a clusters element; a missing one aborts the
                                    // form.
                                    foreach (XElement sht in xml.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
                                    {

                                        #region [def_sheetの追加・更新]
                                        // The def_sheet insert uses the XML's defSheetId as the
                                        // key. That value is reused below to link this sheet's
                                        // references and clusters, so they attach to the sheet id
                                        // given in the XML and not to a generated value.
                                        sb.Clear();
                                        sb.Append("  INSERT");
                                        sb.Append("   INTO def_sheet");
                                        sb.Append("    (");
                                        sb.Append("        def_sheet_id");
                                        sb.Append("      , def_top_id");
                                        sb.Append("      , def_sheet_no");
                                        sb.Append("      , def_sheet_name");
                                        sb.Append("      , auto_select_gen");
                                        sb.Append("      , import_image");
                                        sb.Append("      , sheet_remarks_name1");
                                        sb.Append("      , sheet_remarks_name2");
                                        sb.Append("      , sheet_remarks_name3");
                                        sb.Append("      , sheet_remarks_name4");
                                        sb.Append("      , sheet_remarks_name5");
                                        sb.Append("      , sheet_remarks_name6");
                                        sb.Append("      , sheet_remarks_name7");
                                        sb.Append("      , sheet_remarks_name8");
                                        sb.Append("      , sheet_remarks_name9");
                                        sb.Append("      , sheet_remarks_name10");
                                        sb.Append("      , sheet_remarks1");
                                        sb.Append("      , sheet_remarks2");
                                        sb.Append("      , sheet_remarks3");
                                        sb.Append("      , sheet_remarks4");
                                        sb.Append("      , sheet_remarks5");
                                        sb.Append("      , sheet_remarks7");
                                        sb.Append("      , sheet_remarks6");
                                        sb.Append("      , sheet_remarks8");
                                        sb.Append("      , sheet_remarks9");
                                        sb.Append("      , sheet_remarks10");
                                        sb.Append("      , sys_regist_term");
                                        sb.Append("      , sys_regist_user");
                                        sb.Append("      , sys_regist_time");
                                        sb.Append("      , sys_update_term");
                                        sb.Append("      , sys_update_user");
                                        sb.Append("      , sys_update_time");
                                        sb.Append("    ) VALUES (");
                                        sb.Append("        :def_sheet_id");
                                        sb.Append("      , :def_top_id");
                                        sb.Append("      , :def_sheet_no");
                                        sb.Append("      , :def_sheet_name");
                                        sb.Append("      , :auto_select_gen");
                                        sb.Append("      , :import_image");
                                        sb.Append("      , :sheet_remarks_name1");
                                        sb.Append("      , :sheet_remarks_name2");
                                        sb.Append("      , :sheet_remarks_name3");
                                        sb.Append("      , :sheet_remarks_name4");
                                        sb.Append("      , :sheet_remarks_name5");
                                        sb.Append("      , :sheet_remarks_name6");
                                        sb.Append("      , :sheet_remarks_name7");
                                        sb.Append("      , :sheet_remarks_name8");
                                        sb.Append("      , :sheet_remarks_name9");
                                        sb.Append("      , :sheet_remarks_name10");
                                        sb.Append("      , :sheet_remarks1");
                                        sb.Append("      , :sheet_remarks2");
                                        sb.Append("      , :sheet_remarks3");
                                        sb.Append("      , :sheet_remarks4");
                                        sb.Append("      , :sheet_remarks5");
                                        sb.Append("      , :sheet_remarks7");
                                        sb.Append("      , :sheet_remarks6");
                                        sb.Append("      , :sheet_remarks8");
                                        sb.Append("      , :sheet_remarks9");
                                        sb.Append("      , :sheet_remarks10");
                                        sb.Append("      , :sys_regist_term");
                                        sb.Append("      , :sys_regist_user");
                                        sb.Append("      , :sys_regist_time");
                                        sb.Append("      , :sys_update_term");
                                        sb.Append("      , :sys_update_user");
                                        sb.Append("      , :sys_update_time");
                                        sb.Append("    );");
                                        comm.CommandText = sb.ToString();
                                        comm.Parameters.Clear();
                                        // def_sheet_id is parsed from the sheet element, while
                                        // def_top_id comes from the top element, tying the sheet
                                        // to the form inserted above.
                                        comm.Parameters.Add("def_sheet_id", int.Parse(sht.Element("defSheetId").Value));
                                        comm.Parameters.Add("def_top_id", int.Parse(xml.Element("top").Element("defTopId").Value));
                                        // sheetNo is parsed as an integer for storage even though
                                        // the loop ordered the sheets by its text.
                                        comm.Parameters.Add("def_sheet_no", int.Parse(sht.Element("sheetNo").Value));
                                        comm.Parameters.Add("def_sheet_name", sht.Element("defSheetName").Value);
                                        comm.Parameters.Add("auto_select_gen", int.Parse(sht.Element("autoSelectGen").Value));
                                        comm.Parameters.Add("sheet_remarks_name1", sht.Element("remarksName1").Value);
                                        comm.Parameters.Add("sheet_remarks_name2", sht.Element("remarksName2").Value);
                                        comm.Parameters.Add("sheet_remarks_name3", sht.Element("remarksName3").Value);
                                        comm.Parameters.Add("sheet_remarks_name4", sht.Element("remarksName4").Value);
                                        comm.Parameters.Add("sheet_remarks_name5", sht.Element("remarksName5").Value);
                                        comm.Parameters.Add("sheet_remarks_name6", sht.Element("remarksName6").Value);
                                        comm.Parameters.Add("sheet_remarks_name7", sht.Element("remarksName7").Value);
                                        comm.Parameters.Add("sheet_remarks_name8", sht.Element("remarksName8").Value);
                                        comm.Parameters.Add("sheet_remarks_name9", sht.Element("remarksName9").Value);
                                        comm.Parameters.Add("sheet_remarks_name10", sht.Element("remarksName10").Value);
                                        comm.Parameters.Add("sheet_remarks1", sht.Element("remarksValue1").Value);
                                        comm.Parameters.Add("sheet_remarks2", sht.Element("remarksValue2").Value);
                                        comm.Parameters.Add("sheet_remarks3", sht.Element("remarksValue3").Value);
                                        comm.Parameters.Add("sheet_remarks4", sht.Element("remarksValue4").Value);
                                        comm.Parameters.Add("sheet_remarks5", sht.Element("remarksValue5").Value);
                                        comm.Parameters.Add("sheet_remarks6", sht.Element("remarksValue6").Value);
                                        comm.Parameters.Add("sheet_remarks7", sht.Element("remarksValue7").Value);
                                        comm.Parameters.Add("sheet_remarks8", sht.Element("remarksValue8").Value);
                                        comm.Parameters.Add("sheet_remarks9", sht.Element("remarksValue9").Value);
                                        comm.Parameters.Add("sheet_remarks10", sht.Element("remarksValue10").Value);
                                        // import_image is declared as a bytea parameter, but no
                                        // value is given for it anywhere in this method.
                                        comm.Parameters.Add("import_image", PgSqlType.ByteA);
                                        comm.Parameters.Add("sys_update_term", "ConMas");
                                        comm.Parameters.Add("sys_update_time", nowTime);
                                        comm.Parameters.Add("sys_update_user", "conmasadmin");
                                        comm.Parameters.Add("sys_regist_term", "ConMas");
                                        comm.Parameters.Add("sys_regist_time", nowTime);
                                        comm.Parameters.Add("sys_regist_user", "conmasadmin");

                                        // One def_sheet row is written per sheet element before
                                        // any of that sheet's references or clusters are inserted.
                                        comm.ExecuteNonQuery();
                                        #endregion [def_sheetの追加・更新]

                                        //def_reference
                                        if (sht.Element("references") != null && sht.Element("references").Element("reference") != null)
                                        {
                                            // Reached only when the sheet has a references element
                                            // holding at least one reference. The numbering
                                            // restarts at 1 for every sheet, so a sheet with three
                                            // references gets ids 1, 2 and 3.
                                            int referenceId = 1;
                                            sb.Clear();
                                            foreach (XElement refernce in sht.Element("references").Elements("reference"))
                                            {
                                                sb.Clear();
                                                sb.Append(" INSERT INTO def_reference (");
                                                sb.Append("     def_sheet_id");
                                                sb.Append("   , reference_id");
                                                sb.Append("   , reference_type");
                                                sb.Append("   , reference_name");
                                                sb.Append("   , reference_value");
                                                sb.Append("   , diplay_number");
                                                sb.Append("   , sys_regist_term");
                                                sb.Append("   , sys_regist_user");
                                                sb.Append("   , sys_regist_time");
                                                sb.Append("   , sys_update_term");
                                                sb.Append("   , sys_update_user");
                                                sb.Append("   , sys_update_time");
                                                sb.Append("   ) VALUES (");
                                                sb.Append("     :def_sheet_id");
                                                sb.Append("   , :reference_id");
                                                sb.Append("   , :reference_type");
                                                sb.Append("   , :reference_name");
                                                sb.Append("   , :reference_value");
                                                // The same :reference_id parameter fills
                                                // diplay_number, so each reference's display number
                                                // equals its reference id (1, 2, 3 in file order).
                                                sb.Append("   , :reference_id");
                                                sb.Append("   , :sys_regist_term");
                                                sb.Append("   , :sys_regist_user");
                                                sb.Append("   , :sys_regist_time");
                                                sb.Append("   , :sys_update_term");
                                                sb.Append("   , :sys_update_user");
                                                sb.Append("   , :sys_update_time");
                                                sb.Append("   );");
                                                comm.CommandText = sb.ToString();
                                                comm.Parameters.Clear();
                                                // Each reference row is keyed by this sheet's
                                                // defSheetId plus the running counter. Every
                                                // reference must have type, name and value child
                                                // elements.
                                                comm.Parameters.Add("def_sheet_id", int.Parse(sht.Element("defSheetId").Value));
                                                comm.Parameters.Add("reference_id", referenceId);
                                                comm.Parameters.Add("reference_type", refernce.Element("type").Value);
                                                comm.Parameters.Add("reference_name", refernce.Element("name").Value);
                                                comm.Parameters.Add("reference_value", refernce.Element("value").Value);
                                                comm.Parameters.Add("sys_update_term", "ConMas");
                                                comm.Parameters.Add("sys_update_time", nowTime);
                                                comm.Parameters.Add("sys_update_user", "conmasadmin");
                                                comm.Parameters.Add("sys_regist_term", "ConMas");
                                                comm.Parameters.Add("sys_regist_time", nowTime);
                                                comm.Parameters.Add("sys_regist_user", "conmasadmin");

                                                comm.ExecuteNonQuery();

                                                // Incremented only after a successful insert. A
                                                // failed insert leaves the loop through the catch
                                                // block, so no gap in the numbering is ever
                                                // committed.
                                                referenceId++;
                                            }
                                        }

                                        //def_cluster
                                        foreach (XElement cls in sht.Element("clusters").Elements("cluster").OrderBy(cls => cls.Element("clusterId").Value))
                                        {
                                            #region [def_clusterの追加・更新]
                                            // One def_cluster row is written per cluster element,
                                            // in order of the clusterId element's text. The sheet
                                            // must have a clusters element even if it is empty,
                                            // otherwise Elements is called on null and the form is
                                            // rolled back.
                                            sb.Clear();
                                            sb.Append(" INSERT");
                                            sb.Append("  INTO def_cluster(");
                                            sb.Append("       def_sheet_id");
                                            sb.Append("     , cluster_id");
                                            sb.Append("     , cluster_name");
                                            sb.Append("     , cluster_type");
                                            sb.Append("     , input_parameter");
                                            sb.Append("     , left_position");
                                            sb.Append("     , right_position");
                                            sb.Append("     , top_position");
                                            sb.Append("     , bottom_position");
                                            sb.Append("     , cluster_remarks1");
                                            sb.Append("     , cluster_remarks2");
                                            sb.Append("     , cluster_remarks3");
                                            sb.Append("     , cluster_remarks4");
                                            sb.Append("     , cluster_remarks5");
                                            sb.Append("     , cluster_remarks6");
                                            sb.Append("     , cluster_remarks7");
                                            sb.Append("     , cluster_remarks8");
                                            sb.Append("     , cluster_remarks9");
                                            sb.Append("     , cluster_remarks10");
                                            sb.Append("     , apply_mail");
                                            sb.Append("     , approve_mail");
                                            sb.Append("     , remand_mail");
                                            sb.Append("     , change_mail");
                                            sb.Append("     , cell_addr");
                                            sb.Append("     , sys_regist_term");
                                            sb.Append("     , sys_regist_user");
                                            sb.Append("     , sys_regist_time");
                                            sb.Append("     , sys_update_term");
                                            sb.Append("     , sys_update_user");
                                            sb.Append("     , sys_update_time");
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
                                            comm.CommandText = sb.ToString();
                                            comm.Parameters.Clear();
                                            comm.Parameters.Clear();
                                            comm.Parameters.Add("def_sheet_id", int.Parse(sht.Element("defSheetId").Value));
                                            // cluster_id is parsed from the XML, so clusters keep
                                            // the ids given in the definition rather than getting
                                            // new numbers.
                                            comm.Parameters.Add("cluster_id", int.Parse(cls.Element("clusterId").Value));
                                            comm.Parameters.Add("cluster_name", cls.Element("name").Value);
                                            comm.Parameters.Add("cluster_type", cls.Element("type").Value);
                                            // inputParameters, left, right, top and bottom are
                                            // passed as the element text, without parsing, so
                                            // their formatting goes to the database as written in
                                            // the XML.
                                            comm.Parameters.Add("input_parameter", cls.Element("inputParameters").Value);
                                            comm.Parameters.Add("left_position", cls.Element("left").Value);
                                            comm.Parameters.Add("right_position", cls.Element("right").Value);
                                            comm.Parameters.Add("top_position", cls.Element("top").Value);
                                            comm.Parameters.Add("bottom_position", cls.Element("bottom").Value);
                                            // Only remarksValue1 is tested. When it is absent, all
                                            // ten remarks are added empty; when it is present,
                                            // remarksValue2 through remarksValue10 are expected to
                                            // exist too.
                                            if (cls.Element("remarksValue1") == null)
                                            {
                                                cls.Add(new XElement("remarksValue1", string.Empty));
                                                cls.Add(new XElement("remarksValue2", string.Empty));
                                                cls.Add(new XElement("remarksValue3", string.Empty));
                                                cls.Add(new XElement("remarksValue4", string.Empty));
                                                cls.Add(new XElement("remarksValue5", string.Empty));
                                                cls.Add(new XElement("remarksValue6", string.Empty));
                                                cls.Add(new XElement("remarksValue7", string.Empty));
                                                cls.Add(new XElement("remarksValue8", string.Empty));
                                                cls.Add(new XElement("remarksValue9", string.Empty));
                                                cls.Add(new XElement("remarksValue10", string.Empty));
                                            }
                                            // These reads depend on the defaults added above, so
                                            // clusters lacking remarks store ten empty strings
                                            // instead of failing.
                                            comm.Parameters.Add("cluster_remarks1", cls.Element("remarksValue1").Value);
                                            comm.Parameters.Add("cluster_remarks2", cls.Element("remarksValue2").Value);
                                            comm.Parameters.Add("cluster_remarks3", cls.Element("remarksValue3").Value);
                                            comm.Parameters.Add("cluster_remarks4", cls.Element("remarksValue4").Value);
                                            comm.Parameters.Add("cluster_remarks5", cls.Element("remarksValue5").Value);
                                            comm.Parameters.Add("cluster_remarks6", cls.Element("remarksValue6").Value);
                                            comm.Parameters.Add("cluster_remarks7", cls.Element("remarksValue7").Value);
                                            comm.Parameters.Add("cluster_remarks8", cls.Element("remarksValue8").Value);
                                            comm.Parameters.Add("cluster_remarks9", cls.Element("remarksValue9").Value);
                                            comm.Parameters.Add("cluster_remarks10", cls.Element("remarksValue10").Value);
                                            // Creates any missing part of the
                                            // management/mail/apply, approve, remand and change
                                            // chain. Each added element is empty, so its Value is
                                            // an empty string and the four mail columns get empty
                                            // text instead of causing an error.
                                            if (cls.Element("management") == null)
                                            {
                                                cls.Add(new XElement("management"));
                                            }
                                            if (cls.Element("management").Element("mail") == null)
                                            {
                                                cls.Element("management").Add(new XElement("mail"));
                                            }
                                            if (cls.Element("management").Element("mail") == null)
                                            {
                                                cls.Element("management").Add(new XElement("mail"));
                                            }
                                            if (cls.Element("management").Element("mail").Element("apply") == null)
                                            {
                                                cls.Element("management").Element("mail").Add(new XElement("apply"));
                                            }
                                            if (cls.Element("management").Element("mail").Element("approve") == null)
                                            {
                                                cls.Element("management").Element("mail").Add(new XElement("approve"));
                                            }
                                            if (cls.Element("management").Element("mail").Element("remand") == null)
                                            {
                                                cls.Element("management").Element("mail").Add(new XElement("remand"));
                                            }
                                            if (cls.Element("management").Element("mail").Element("change") == null)
                                            {
                                                cls.Element("management").Element("mail").Add(new XElement("change"));
                                            }
                                            // Reads the four mail settings. The checks above
                                            // guarantee that every element in these paths exists.
                                            comm.Parameters.Add("apply_mail", cls.Element("management").Element("mail").Element("apply").Value);
                                            comm.Parameters.Add("approve_mail", cls.Element("management").Element("mail").Element("approve").Value);
                                            comm.Parameters.Add("remand_mail", cls.Element("management").Element("mail").Element("remand").Value);
                                            comm.Parameters.Add("change_mail", cls.Element("management").Element("mail").Element("change").Value);
                                            // A missing cellAddress is added empty, so cell_addr
                                            // becomes an empty string for clusters without one.
                                            if (cls.Element("cellAddress") == null)
                                            {
                                                cls.Add(new XElement("cellAddress"));
                                            }
                                            comm.Parameters.Add("cell_addr", cls.Element("cellAddress").Value);
                                            // The same fixed audit terminal, user and nowTime as
                                            // every other row in this run.
                                            comm.Parameters.Add("sys_update_term", "ConMas");
                                            comm.Parameters.Add("sys_update_time", nowTime);
                                            comm.Parameters.Add("sys_update_user", "conmasadmin");
                                            comm.Parameters.Add("sys_regist_term", "ConMas");
                                            comm.Parameters.Add("sys_regist_time", nowTime);
                                            comm.Parameters.Add("sys_regist_user", "conmasadmin");

                                            // A failure on any cluster rolls back the whole form,
                                            // including def_top, def_role, def_current and every
                                            // sheet and reference already inserted.
                                            comm.ExecuteNonQuery();
                                            #endregion [def_clusterの追加・更新]
                                        }
                                    }
                                // Reached only after every row for this form was written. The
                                // commit makes the form visible as one unit.
                                conn.Commit();
                                // The counter and label advance only for committed forms. For
                                // example, if the fourth form fails, the count ends at 5 of 6.
                                this.progressBar1.Value += 1;
                                this.countLabel.Text = this.progressBar1.Value.ToString();
                                this.countLabel.Update();
                                // Processes pending window messages so the count label and
                                // progress bar repaint between forms during this long-running work
                                // on the UI thread.
                                System.Windows.Forms.Application.DoEvents();
                            }
                            catch (Exception ex)
                            {
                                // The full exception text goes to the log before the rollback, so
                                // the cause stays recorded even though the loop continues with the
                                // next id.
                                WriteLog(ex.ToString());

                                // Undoes every insert made for this form. The loop then carries on
                                // with the next id in defIds, so one bad form does not stop the
                                // others.
                                conn.Rollback();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Passes errors from outside the per-form loop, such as a connection failure, on
                // to the caller of this method.
                throw ex;
            }
        }
    }
}

/*
 * Saves a sheet's reference rows and then refreshes the stored input parameters of its clusters,
 * and separately saves one cluster's mail settings, each inside a transaction on the repository's
 * connection manager cm. SaveReference deletes all reference rows of the sheet and inserts the
 * non-blank ones from the model. It then passes the same command to UpdateActionClusterParameter.
 * For each cluster, that method reads the top record's XML and the cluster's stored input
 * parameter, recomputes the value through ClusterParameter, and writes it into both places.
 * SaveClusterMail loads the definition XML, updates one cluster's mail columns and XML node, and
 * stores the XML through UpdateXmlData.
 */
using Wellarix.BrilaTra.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票作成リポジトリクラス
    /// </summary>
    public partial class DefReportRepository
    {
        /// <summary>
        ///  項番２
        /// ①@①に紐づく複数行（最大１０行、空行OK）レコードの登録を行う。
        ///    使用テーブル、（帳票参照情報）
        /// 　・帳票シート基本情報（DEF_SHEET/REP_SHEET）の項番（RECNO）をキーにして登録内容を条件指定して削除する。
        /// 　・一行ごとにキー（＋値）が入力されているかの判断を行う。
        /// 　　・入力されていれば、上記の使用テーブル(帳票参照情報)へ登録を行う。
        ///
        /// ②システム格納領域（文書管理テーブル）を元に、処理テーブル（帳票入力パラメタ情報）の更新を行う。
        ///    使用テーブル
        ///     文書管理テーブル
        ///      ・帳票シート基本情報（DEF_SHEET/REP_SHEET）に指定した入力パラメタから、
        ///         帳票文書管理ＩＤ情報を取得して、
        ///         文書管理テーブルから「XML格納データ」カラムの内容を取得する。
        ///     処理テーブル
        ///       ・帳票シート基本情報に指定した入力パラメタから、
        ///        取得した帳票文書管理ＩＤ情報からKEY1、KEY2行の値を取得して、
        ///         処理テーブルの収集項目ＩＤ情報の更新を行う。
        /// </summary>
        /// <param name="model">参照キーモデル（登録されたモデル）</param>
        /// <param name="userId">ログインユーザID(システム設定情報)</param>
        public void SaveReference(DefReportEditReferenceModel model, string userId)
        {
            // The transaction is opened on this.cm and every command below takes its connection
            // from the same cm, so the delete, the inserts and the cluster updates are committed
            // or rolled back together.
            TransactionManager transMgr = new TransactionManager();
            transMgr.BeginTransaction(this.cm);
            try
            {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = this.cm.GetConnection();
                // The time is read once so that every row inserted by this call gets the same
                // registration and update timestamp.
                DateTime regTime = DateTime.Now;

                #region ①参照キー登録
                // テーブル参照情報データ削除
                StringBuilder insSql = new StringBuilder();
                insSql.Clear();
                // The {0} placeholder receives the table name only after the WHERE clause has been
                // chosen. All rows of the sheet are deleted, so the loop below rebuilds the full
                // set rather than merging with existing rows.
                insSql.Append(" DELETE FROM {0}");
                if (model.mode == LabelList.ReportMode.Def)
                {
                    insSql.Append("  WHERE   DEF_SHEET_ID = :defSheetId");
                    // This parameter serves only the DELETE; the insert loop clears the parameter
                    // collection before binding its own values.
                    command.Parameters.Add(DbFactory.CreateParameter("defSheetId", model.sheet_id));
                }
                else
                {
                    insSql.Append("  WHERE   REP_SHEET_ID = :repSheetId");
                    command.Parameters.Add(DbFactory.CreateParameter("repSheetId", model.sheet_id));
                }

                // This text still contains {0} and is overwritten by the formatted text below;
                // only the formatted version is executed.
                command.CommandText = insSql.ToString();
                if (model.mode == LabelList.ReportMode.Def)
                {
                    command.CommandText = string.Format(insSql.ToString(), "DEF_REFERENCE");
                }
                else if (model.mode == LabelList.ReportMode.Rep)
                {
                    command.CommandText = string.Format(insSql.ToString(), "REP_REFERENCE");
                }
                else
                {
                    // A mode that is neither Def nor Rep returns here before the DELETE is
                    // executed.
                    return;
                }
                command.ExecuteNonQuery();

                // 10行保存
                StringBuilder insData = new StringBuilder();
                // The loop always runs ten times and inserts a row for every slot that is not
                // blank, so def_references or rep_references must hold at least ten entries. A shorter list
                // throws an index error, and the catch block rolls back the delete above.
                for (int i = 0; i < 10; i++)
                {
                    // docId stays null unless the entry carries a document_id. Its presence
                    // decides whether the DOCUMENT_ID column, its placeholder and its parameter
                    // are added for this row.
                    int? docId;
                    docId = null;
                    string keyName;
                    string keyValue;
                    if (model.mode == LabelList.ReportMode.Def)
                    {
                        docId = model.def_references[i].document_id;
                        keyName = model.def_references[i].reference_name;
                        keyValue = model.def_references[i].reference_value;
                    }
                    else
                    {
                        docId = model.rep_references[i].document_id;
                        keyName = model.rep_references[i].reference_name;
                        keyValue = model.rep_references[i].reference_value;
                    }
                    // 空行(キーも値も未入力)は登録しない
                    if (string.IsNullOrEmpty(keyName) && string.IsNullOrEmpty(keyValue) && !docId.HasValue)
                    {
                        // A row is skipped only when name, value and document id are all empty.
                        // For example, a row with only a document id is still inserted, with empty
                        // name and value.
                        continue;
                    }
                    // The builder is reused for every row, so without Clear the previous row's
                    // INSERT text would be prefixed to this one.
                    insData.Clear();

                    insData.Append(" INSERT INTO {0}");
                    if (model.mode == LabelList.ReportMode.Def)
                    {
                        // The key column differs by mode, but both modes bind it through the same
                        // :sheetId placeholder.
                        insData.Append(" (DEF_SHEET_ID");
                    }
                    else
                    {
                        insData.Append(" (REP_SHEET_ID");
                    }
                    insData.Append(" ,REFERENCE_ID");
                    // Only Rep rows record the owning top id and sheet number; Def rows have no
                    // such columns.
                    if (model.mode == LabelList.ReportMode.Rep)
                    {
                        insData.Append(" ,REP_TOP_ID");
                        insData.Append(" ,REP_SHEET_NO");
                    }
                    insData.Append(" ,REFERENCE_TYPE");
                    insData.Append(" ,REFERENCE_NAME");
                    insData.Append(" ,REFERENCE_VALUE");
                    insData.Append(" ,DIPLAY_NUMBER");
                    insData.Append(" ,SYS_REGIST_TERM");
                    insData.Append(" ,SYS_REGIST_USER");
                    insData.Append(" ,SYS_REGIST_TIME");
                    insData.Append(" ,SYS_UPDATE_TERM");
                    insData.Append(" ,SYS_UPDATE_USER");
                    insData.Append(" ,SYS_UPDATE_TIME");
                    // DOCUMENT_ID is added under the same docId.HasValue test here, in the VALUES
                    // list and in the parameter binding. All three must change together or the
                    // column and value counts stop matching.
                    if (docId.HasValue)
                    {
                        insData.Append(" ,DOCUMENT_ID");
                    }
                    insData.Append(" )");
                    insData.Append(" VALUES");
                    insData.Append(" (:sheetId");
                    insData.Append(" ,:referenceId");
                    if (model.mode == LabelList.ReportMode.Rep)
                    {
                        insData.Append(" ,:repTopId");
                        insData.Append(" ,:repSheetNo");
                    }
                    insData.Append(" ,:referenceType");
                    insData.Append(" ,:referenceName");
                    insData.Append(" ,:referenceValue");
                    insData.Append(" ,:diplayNumber");
                    insData.Append(" ,:sysRegistTerm");
                    insData.Append(" ,:sysRegistUser");
                    insData.Append(" ,:sysRegistTime");
                    insData.Append(" ,:sysUpdateTerm");
                    insData.Append(" ,:sysUpdateUser");
                    insData.Append(" ,:sysUpdateTime");
                    if (docId.HasValue)
                    {
                        insData.Append(" ,:documentId");
                    }
                    insData.Append(" )");

                    // パラメタ設定
                    if (model.mode == LabelList.ReportMode.Def)
                    {
                        // Clearing drops the DELETE parameter on the first row and the previous
                        // row's parameters afterwards.
                        command.Parameters.Clear();
                        // In Def mode the row is keyed by model.sheet_id, the same value the
                        // DELETE used.
                        command.Parameters.Add(DbFactory.CreateParameter("sheetId", model.sheet_id));
                        command.Parameters.Add(DbFactory.CreateParameter("referenceId", model.def_references[i].reference_id));
                        command.Parameters.Add(DbFactory.CreateParameter("referenceType", model.def_references[i].reference_type));
                        command.Parameters.Add(DbFactory.CreateParameter("referenceName", model.def_references[i].reference_name));
                        command.Parameters.Add(DbFactory.CreateParameter("referenceValue", model.def_references[i].reference_value));
                        command.Parameters.Add(DbFactory.CreateParameter("diplayNumber", model.def_references[i].diplay_number));
                        command.Parameters.Add(DbFactory.CreateParameter("sysRegistTerm", Environment.MachineName));
                        command.Parameters.Add(DbFactory.CreateParameter("sysRegistUser", userId));
                        command.Parameters.Add(DbFactory.CreateParameter("sysRegistTime", regTime));
                        command.Parameters.Add(DbFactory.CreateParameter("sysUpdateTerm", Environment.MachineName));
                        command.Parameters.Add(DbFactory.CreateParameter("sysUpdateUser", userId));
                        command.Parameters.Add(DbFactory.CreateParameter("sysUpdateTime", regTime));
                    }
                    else
                    {
                        command.Parameters.Clear();
                        // In Rep mode the sheet id is taken from each reference entry rather than
                        // from model.sheet_id, which the DELETE used.
                        command.Parameters.Add(DbFactory.CreateParameter("sheetId", model.rep_references[i].rep_sheet_id));
                        command.Parameters.Add(DbFactory.CreateParameter("referenceId", model.rep_references[i].reference_id));
                        command.Parameters.Add(DbFactory.CreateParameter("repTopId", model.repTop.rep_top_id));
                        // The stored sheet number is one greater than sheet_rownum; for example,
                        // sheet_rownum 0 is stored as REP_SHEET_NO 1.
                        command.Parameters.Add(DbFactory.CreateParameter("repSheetNo", (model.sheet_rownum + 1)));
                        command.Parameters.Add(DbFactory.CreateParameter("referenceType", model.rep_references[i].reference_type));
                        command.Parameters.Add(DbFactory.CreateParameter("referenceName", model.rep_references[i].reference_name));
                        command.Parameters.Add(DbFactory.CreateParameter("referenceValue", model.rep_references[i].reference_value));
                        command.Parameters.Add(DbFactory.CreateParameter("diplayNumber", model.rep_references[i].diplay_number));
                        command.Parameters.Add(DbFactory.CreateParameter("sysRegistTerm", Environment.MachineName));
                        command.Parameters.Add(DbFactory.CreateParameter("sysRegistUser", userId));
                        command.Parameters.Add(DbFactory.CreateParameter("sysRegistTime", regTime));
                        command.Parameters.Add(DbFactory.CreateParameter("sysUpdateTerm", Environment.MachineName));
                        command.Parameters.Add(DbFactory.CreateParameter("sysUpdateUser", userId));
                        command.Parameters.Add(DbFactory.CreateParameter("sysUpdateTime", regTime));
                    }
                    if (docId.HasValue)
                    {
                        command.Parameters.Add(DbFactory.CreateParameter("documentId", docId));
                    }

                    // As with the DELETE, this unformatted text is replaced by the formatted text
                    // below.
                    command.CommandText = insData.ToString();
                    if (model.mode == LabelList.ReportMode.Def)
                    {
                        command.CommandText = string.Format(insData.ToString(), "DEF_REFERENCE");
                    }
                    else if (model.mode == LabelList.ReportMode.Rep)
                    {
                        command.CommandText = string.Format(insData.ToString(), "REP_REFERENCE");
                    }
                    else
                    {
                        return;
                    }

                    command.ExecuteNonQuery();
                }
                #endregion

                #region ②システム格納領域更新
                // Step two takes the top and sheet id from the first element of def_sheets or
                // rep_sheets, so that list must not be empty. model.DefClusters is passed in both
                // modes.
                if (model.mode == LabelList.ReportMode.Def)
                {
                    UpdateActionClusterParameter(command, model.mode, model.DefClusters, model.def_sheets[0].def_top_id, model.def_sheets[0].def_sheet_id);
                }
                else
                {
                    UpdateActionClusterParameter(command, model.mode, model.DefClusters, model.rep_sheets[0].rep_top_id, model.rep_sheets[0].rep_sheet_id);
                }
                #endregion

                // The commit is reached only after the reference rows and every cluster update
                // have run without an exception.
                transMgr.CommitTransaction(this.cm);
            }
            catch (Exception ex)
            {
                // Aborting also undoes the DELETE, so the sheet keeps its previous reference rows
                // when any later step fails.
                transMgr.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        /// Works on the caller's command, and therefore inside the caller's connection and
        /// transaction; a null cluster list does nothing. For each cluster it recomputes the input
        /// parameter from the cluster's DocumentId and the currently stored value, then writes the
        /// same text to the XML node inputParameters and to the cluster table's input_parameter. A
        /// cluster missing from the top record, the cluster table or the XML is skipped without
        /// error.
        /// </summary>
        private void UpdateActionClusterParameter(DbCommand command, LabelList.ReportMode defRepMode, List<def_cluster> clusters, int TopId, int SheetId)
        {
            if (clusters != null)
            {
                #region 項番２
                string tablePrefix = string.Empty;
                // The prefix forms table names such as def_top or rep_cluster, the key column
                // names, and the XML child name defSheetId or repSheetId used below.
                if (defRepMode == LabelList.ReportMode.Def) tablePrefix = "def";
                else tablePrefix = "rep";

                foreach (def_cluster cl in clusters)
                {
                    ClusterParameter clusterParameter = new ClusterParameter();
                    // The XML is re-read for every cluster. Each iteration writes the whole
                    // document back, so reading it again keeps the edits already saved for earlier
                    // clusters.
                    command.CommandText = string.Format("SELECT xml_data FROM {0}_top WHERE {0}_top_id = :top_id", tablePrefix);
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("top_id", TopId));
                    using (DataTable dtXml = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        if (dtXml.Rows.Count > 0)
                        {
                            command.CommandText = string.Format("SELECT input_parameter FROM {0}_cluster WHERE {0}_sheet_id = :sheet_id AND cluster_id = :cluster_id", tablePrefix);
                            command.Parameters.Clear();
                            command.Parameters.Add(DbFactory.CreateParameter("sheet_id", SheetId));
                            command.Parameters.Add(DbFactory.CreateParameter("cluster_id", cl.cluster_id));
                            using (DataTable dtInputParam = CommandUtility.GetDataSet(command).Tables[0])
                            {
                                if (dtInputParam.Rows.Count > 0)
                                {
                                    // The new value is computed before the XML is checked and is
                                    // used for both updates, which keeps the XML node and the
                                    // table column identical.
                                    string updField = clusterParameter.GetDocumentIdAction(cl.DocumentId, dtInputParam.Rows[0]["input_parameter"].ToString());
                                    XElement xml = XElement.Parse(dtXml.Rows[0]["xml_data"].ToString());
                                    // Sheets are matched by comparing the text of the defSheetId
                                    // or repSheetId child with SheetId.ToString(). For example,
                                    // SheetId 12 matches an element whose text is exactly "12".
                                    if (xml.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element(tablePrefix + "SheetId").Value == SheetId.ToString()).Count() > 0)
                                    {
                                        XElement xSheets = xml.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element(tablePrefix + "SheetId").Value == SheetId.ToString()).First();
                                        // The first test skips sheets whose clusters element holds
                                        // no cluster; the second requires a cluster whose
                                        // clusterId text equals cl.cluster_id.
                                        if (xSheets.Element("clusters").Element("cluster") != null && xSheets.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cl.cluster_id.ToString()).Count() > 0)
                                        {
                                            XElement xClusters = xSheets.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cl.cluster_id.ToString()).First();
                                            // Assigning Value replaces the whole content of
                                            // inputParameters with the new text.
                                            xClusters.Element("inputParameters").Value = updField;
                                            command.CommandText = string.Format("UPDATE {0}_top SET xml_data = :xml_data WHERE {0}_top_id = :top_id", tablePrefix);
                                            command.Parameters.Clear();
                                            command.Parameters.Add(DbFactory.CreateParameter("top_id", TopId));
                                            command.Parameters.Add(DbFactory.CreateParameter("xml_data", xml.ToString()));
                                            // The top XML is written before the cluster row, but
                                            // both statements run in the same transaction.
                                            command.ExecuteNonQuery();

                                            command.CommandText = string.Format("UPDATE {0}_cluster SET input_parameter = :input_parameter WHERE {0}_sheet_id = :sheet_id AND cluster_id = :cluster_id", tablePrefix);
                                            command.Parameters.Clear();
                                            command.Parameters.Add(DbFactory.CreateParameter("input_parameter", updField));
                                            command.Parameters.Add(DbFactory.CreateParameter("sheet_id", SheetId));
                                            command.Parameters.Add(DbFactory.CreateParameter("cluster_id", cl.cluster_id));
                                            command.ExecuteNonQuery();
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// クラスター別メール設定を保存
        /// </summary>
        /// <param name="cluster"></param>
        /// <param name="userId"></param>
        public void SaveClusterMail(def_cluster cluster, string userId)
        {
            // Runs in its own transaction, separate from SaveReference.
            TransactionManager transMgr = new TransactionManager();
            transMgr.BeginTransaction(this.cm);

            try
            {
                DateTime updTime = DateTime.Now;

                DbCommand com = DbFactory.CreateCommand();
                com.Connection = this.cm.GetConnection();

                #region XMLデータの取得
                // Only def_top is read, so this method works solely on definition tables.
                com.CommandText = "SELECT xml_data FROM def_top WHERE def_top_id = :def_top_id";
                com.Parameters.Clear();
                com.Parameters.Add(DbFactory.CreateParameter("def_top_id", cluster.def_top_id));
                XElement xml = null;
                using (DataTable dtXml = CommandUtility.GetDataSet(com).Tables[0])
                {
                    if (dtXml.Rows.Count > 0)
                    {
                        // Column index 0 is the only selected column, xml_data.
                        xml = XElement.Parse(dtXml.Rows[0][0].ToString());
                    }
                }
                #endregion
                // When no top row exists, nothing is updated, and the empty transaction is still
                // committed.
                if (xml != null)
                {
                    #region クラスター更新
                    StringBuilder updSql = new StringBuilder();
                    updSql.Append(" UPDATE DEF_CLUSTER SET");
                    updSql.Append("        {0}");
                    updSql.Append(" WHERE DEF_SHEET_ID = :DEF_SHEET_ID");
                    updSql.Append("  AND  CLUSTER_ID   = :CLUSTER_ID");

                    string setColumns = string.Empty;
                    #region 選択したシートNoとクラスターIDのみ更新する
                    // xmlのシートの取得
                    XElement xSheet = xml.Element("top").Element("sheets").Elements("sheet").Where
                                        (child => child.Element("sheetNo").Value == cluster.def_sheet_no.ToString()).First();
                    #endregion

                    // The sheet is found by matching sheetNo against def_sheet_no. First throws
                    // when no sheet matches, which aborts the transaction. The cluster update
                    // below runs only when that sheet has at least one cluster element; otherwise
                    // the XML is saved unchanged.
                    if (xSheet.Element("clusters") != null && xSheet.Element("clusters").Element("cluster") != null)
                    {
                        // xmlのクラスターIDの取得
                        XElement xClusters = xSheet.Element("clusters").Elements("cluster").Where
                                            (child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();

                        // メール設定をnullから空文字に変換
                        cluster.MailFileter.apply_mail = string.IsNullOrEmpty(cluster.apply_mail) ? string.Empty : cluster.apply_mail;
                        // The values copied into MailFileter have null turned into an empty
                        // string. The table update below binds the original cluster fields, so
                        // those parameters may still be null.
                        cluster.MailFileter.approve_mail = string.IsNullOrEmpty(cluster.approve_mail) ? string.Empty : cluster.approve_mail;
                        cluster.MailFileter.remand_mail = string.IsNullOrEmpty(cluster.remand_mail) ? string.Empty : cluster.remand_mail;
                        cluster.MailFileter.change_mail = string.IsNullOrEmpty(cluster.change_mail) ? string.Empty : cluster.change_mail;

                        // 承認・変更時に送信するメール設定を更新する
                        cluster.MailFileter.UpdateClusterFilter(xClusters, cluster.MailFileter);

                        // The comparison is exact and case-sensitive. Any other cluster_type, null
                        // included, updates only change_mail.
                        if (cluster.cluster_type == "Approve")
                        {
                            #region Approveテーブル更新
                            // DEF_CLUSTERテーブルの更新
                            setColumns = " apply_mail = :apply_mail, approve_mail = :approve_mail, remand_mail = :remand_mail";
                            // Clearing removes def_top_id, which is still bound from the earlier
                            // SELECT.
                            com.Parameters.Clear();
                            com.Parameters.Add(DbFactory.CreateParameter("apply_mail", cluster.apply_mail));
                            com.Parameters.Add(DbFactory.CreateParameter("approve_mail", cluster.approve_mail));
                            com.Parameters.Add(DbFactory.CreateParameter("remand_mail", cluster.remand_mail));
                            #endregion
                        }
                        else
                        {
                            #region ChangeテーブルUPDATE
                            // DEF_CLUSTERテーブルの更新
                            setColumns = " change_mail = :change_mail";
                            com.Parameters.Clear();
                            com.Parameters.Add(DbFactory.CreateParameter("change_mail", cluster.change_mail));
                            #endregion
                        }
                        com.CommandText = string.Empty;
                        // {0} receives the SET list chosen above. The two key parameters are
                        // appended after the mail parameters already bound.
                        com.CommandText = string.Format(updSql.ToString(), setColumns);
                        com.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_ID", cluster.def_sheet_id));
                        com.Parameters.Add(DbFactory.CreateParameter("CLUSTER_ID", cluster.cluster_id));
                        com.ExecuteNonQuery();
                    }
                    #endregion

                    #region xmlデータのアップデート

                    #region XMLデータの更新
                    // xClusters belongs to this xml tree, so whatever UpdateClusterFilter changed
                    // in that node is included in the serialized text passed here.
                    UpdateXmlData(cluster.def_top_id, xml.ToString(), userId, updTime);
                    #endregion
                    #endregion
                }
                // The commit is reached only after the cluster row and the XML save both finished
                // without an exception.
                transMgr.CommitTransaction(this.cm);
            }
            catch (Exception)
            {
                // Aborting undoes the DEF_CLUSTER update, and the exception is rethrown to the
                // caller.
                transMgr.AbortTransaction(this.cm);
                throw;
            }
        }
    }
}

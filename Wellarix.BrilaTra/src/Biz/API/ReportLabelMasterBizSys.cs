/*
 * Handles upload and listing of a label master whose table names come from labelType, for example
 * mst_label_rep and rep_label_role when the type is "rep". Regist reads the uploaded XML or CSV
 * into rows of strings in the column order of PutDataRow.Fields. When needed it rewrites system
 * keys and group keys in those rows into database ids. Each row is then validated by a PutDataRow
 * and applied in its own transaction. GetList returns every label as XML or CSV, with a ';'-joined
 * list of role group ids added to each record. SQL comes from the query XML loaded by the
 * constructor, except the key lookups, child path updates and role inserts, which are built
 * inline.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;
using System.Configuration;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using System.Text;
using System.Xml;
using System.Linq.Expressions;
using Wellarix.BrilaTra.Common;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// リポートラベルServiceクラス
    /// </summary>
    public class ReportLabelMasterBizSys : APIBiz
    {
        /// <summary>
        /// リポートラベルServiceクラス
        /// </summary>
        public ReportLabelMasterBizSys()
            : this("ReportLabelMasterBiz.xml", "rep", "reportLabelMaster")
        {
        }

        /// <summary>
        /// ラベル区分("rep" / "def")
        /// </summary>
        protected string labelType;

        /// <summary>
        /// 1レコードの要素名
        /// </summary>
        protected string recordElementName;

        /// <summary>
        /// ラベルマスタServiceクラス(区分ごとのクエリファイル・テーブル)
        /// </summary>
        protected ReportLabelMasterBizSys(string queryFileName, string labelType, string recordElementName)
        {
            // labelType becomes part of table names (mst_label_ + labelType and labelType +
            // _label_role), and recordElementName names the record element in both XML upload and
            // XML output, so these two values must match the loaded query file.
            this.labelType = labelType;
            this.recordElementName = recordElementName;
            xmlFileName = queryFileName;
            // The query file path is the ClientSettings app setting with the file name appended
            // directly, so that setting has to end with a path separator.
            queryXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + xmlFileName);
            // FIELDS_COUNT is static and shared by every instance; it is set here to the number of
            // Fields members (10), and ReadDataFromXml relies on it having been set by some
            // constructor first.
            PutDataRow.FIELDS_COUNT = Enum.GetValues(typeof(PutDataRow.Fields)).Length;
        }

        /// <summary>
        /// XmlからDataRow形式にParse
        /// </summary>
        /// <param name="inputStream">XmlファイルのinputStream</param>
        /// <returns>uploadされたListData</returns>
        protected List<List<String>> ReadDataFromXml(Stream inputStream)
        {
            // Parses the upload in two stages so that a malformed document and a document that
            // parses but cannot be read into rows are logged with different messages before the
            // exception is rethrown.
            XElement xUploadDatas = null;
            List<List<String>> listData = new List<List<string>>();

            try
            {
                xUploadDatas = XElement.Load(XmlReader.Create(inputStream));
            }
            catch (Exception e)
            {
                Global.logger.Error("Open XML File Error.", e);
                throw e;
            }

            // A field element that is absent in a record becomes an empty string, the same value
            // an empty CSV cell gives, so the later checks treat both the same way.
            Func<XElement, String> fuChangeXElementToString = delegate(XElement element)
            {
                if (element == null)
                {
                    return String.Empty;
                }
                else
                {
                    return element.Value;
                }
            };

            try
            {
                // Only direct children named recordElementName become rows, and other elements are
                // skipped. Every row gets one entry per Fields member in enum order, so XML rows
                // always have 10 entries.
                foreach (XElement xUploadDate in xUploadDatas.Elements(recordElementName))
                {
                    // Example:
                    // <reportLabelMaster><action>A</action><labelName>X</labelName></reportLabelMaster>
                    // gives ["A","","","X","","","","","",""], with the name at index 3 as
                    // Fields.labelName.
                    List<String> row = new List<String>(PutDataRow.FIELDS_COUNT);

                    foreach (PutDataRow.Fields value in Enum.GetValues(typeof(PutDataRow.Fields)))
                    {
                        row.Add(fuChangeXElementToString(xUploadDate.Element(value.ToString())));
                    }

                    listData.Add(row);
                }

                return listData;
            }
            catch (Exception e)
            {
                Global.logger.Error("Read XML File Error.", e);
                throw e;
            }

        }
        /// <summary>
        /// Gets the next label id from the query file's getNextvalSequence statement. It uses the
        /// open transaction when tran is set, so during Regist the id is drawn inside the row's
        /// transaction.
        /// </summary>
        protected int GetNext_ReportlId()
        {
            int nextlId = 0;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                if (tran != null)
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                }
                else
                {
                    command.Connection = this.ConnectionManager.GetConnection();
                }
                command.Parameters.Clear();
                command.CommandText = queryXml.Element("baseQuery").Element("getNextvalSequence").Value;
                using (DataSet dataSet = CommandUtility.GetDataSet(command))
                {
                    // Reads the first cell of the first row; the statement has to return at least
                    // one row whose value parses as an int.
                    nextlId = int.Parse(dataSet.Tables[0].Rows[0][0].ToString());
                }
            }
            return nextlId;
        }

        /// <summary>
        /// Runs the query file's setvalSequence statement on the current transaction, or on a plain
        /// connection when there is none. Regist calls it after every insert, update and delete.
        /// </summary>
        protected void Set_ReportIdToSequence()
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                if (tran != null)
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                }
                else
                {
                    command.Connection = this.ConnectionManager.GetConnection();
                }
                command.Parameters.Clear();
                command.CommandText = queryXml.Element("baseQuery").Element("setvalSequence").Value;
                command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// labelId / upperLabelId 列がシステムキーか(systemKey=1 のときはラベルID)
        /// </summary>
        protected virtual bool IsSystemKeyMode(ConMasHttpContext httpContext)
        {
            // Returns true unless the request's systemKey parameter is exactly "1"; a missing
            // parameter gives null, which is not "1", so translation of system keys is the
            // default.
            return httpContext.Request.Params["systemKey"] != "1";
        }

        /// <summary>
        /// Regist
        /// </summary>
        /// <returns>結果メッセージ</returns>
        public XElement Regist(ConMasHttpContext httpContext)
        {
            // errCode starts at 0 and is not changed before the check at the end, so that check
            // leads to GenerateResult.
            int errCode = 0;
            this.httpContext = httpContext;
            // The type parameter must be "xml" or "csv", the names of the FileType members; any
            // other value, or a missing one, returns error code 2 before anything is read.
            if (httpContext.Request.Params["type"] != APIBiz.FileType.xml.ToString()
                && httpContext.Request.Params["type"] != APIBiz.FileType.csv.ToString())
            {
                return CommonErrorGenerator.GenerateError(2);
            }

            if (httpContext.Request.Files.Count <= 0)
            {
                return CommonErrorGenerator.GenerateError(2);
            }

            List<List<String>> listData;
            // Only the first uploaded file is read. Both readers produce the same shape of data:
            // one list of strings per record, with indexes matching PutDataRow.Fields.
            if (httpContext.Request.Params["type"] == APIBiz.FileType.xml.ToString())
            {
                listData = ReadDataFromXml(httpContext.Request.Files[0].InputStream);
            }
            else
            {
                listData = ReadDataFromCsv(httpContext.Request.Files[0].InputStream, GetEncoding(), false);
            }

            // When systemKey is not "1", the labelId and upperLabelId columns hold system keys
            // instead of numeric ids. They are translated into mst_label_id values here, before
            // PutDataRow validation parses those columns as integers.
            // 上位システムキーに一致するラベルがない行(削除以外)は、その行だけ upperLabelId の入力エラーにする
            List<List<String>> upperKeyNotFound = new List<List<String>>();
            if (IsSystemKeyMode(httpContext))
            {
                foreach (List<String> row in listData)
                {
                    // 必須項目の足りない行は変換せず、Valid でフォーマットエラーにする
                    if (row.Count < PutDataRow.FIELDS_COUNT_REQUIRED) continue;

                    // systemKeyの項目を追加して空文字で初期化する(7～9項目の行は足りない項目も空文字で補う)
                    while (row.Count <= (int)PutDataRow.Fields.systemKey) row.Add(String.Empty);

                    // One command serves both lookups in this block. The first lookup is for the
                    // label's own key in column 1 and the second for the upper key in column 2;
                    // only the parameter value changes between them.
                    using (DbCommand command = DbFactory.CreateCommand())
                    {
                        command.Connection = ConnectionManager.GetConnection();
                        command.CommandText = "select mst_label_id from mst_label_" + labelType + " where system_key = :system_key";
                        // binderを使用しているlabelはuploadできない。また、system_keyは必須入力
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("system_key", row[1]));
                        using (DataSet dataSet = CommandUtility.GetDataSet(command))
                        {
                            // The key given in the labelId column is kept in the systemKey column
                            // (index 9) before being replaced. Example: row[1]="K1" and K1 belongs
                            // to id 15 gives row[1]="15" and row[9]="K1".
                            row[9] = row[1];

                            // When no label has this key, labelId becomes empty. An M row then
                            // counts as new, because Valid sets no LabelId and the row is inserted
                            // with a fresh id. A U or D row fails the required labelId check
                            // instead.
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                row[1] = dataSet.Tables[0].Rows[0]["mst_label_id"].ToString();
                            }
                            else
                            {
                                // mst_label_idを登録するにはList<String>にmst_label_idのデータを持たせないとエラー判定に引っかかるので空文字
                                row[1] = string.Empty;
                            }
                        }

                        // binderを使用しているlabelはuploadできない。また、system_keyは必須入力
                        if (!string.IsNullOrEmpty(row[2]) && row[2] != "{ignore}")
                        {
                            // The upper key is translated with the same query. An empty value or
                            // "{ignore}" is left unchanged for Valid to handle.
                            command.Parameters.Clear();
                            command.Parameters.Add(DbFactory.CreateParameter("system_key", row[2]));
                            using (DataSet dataSet = CommandUtility.GetDataSet(command))
                            {
                                if (dataSet.Tables[0].Rows.Count > 0)
                                {
                                    row[2] = dataSet.Tables[0].Rows[0]["mst_label_id"].ToString();
                                }
                                else if (row[0] != Action.D.ToString())
                                {
                                    // Rows are collected by reference, so the later Contains check
                                    // finds the same list object. Delete rows are exempt because
                                    // Valid stops checking a delete before it looks at the upper
                                    // label.
                                    upperKeyNotFound.Add(row);
                                }
                            }
                        }
                    }
                }
            }

            // グループキ―モード判定
            if (ConMasUtility.GetMstCommonValue(this.ConnectionManager, "API_MODE", "MST_GROUP_KEY_MODE", string.Empty) == "1")
            {
                foreach (List<string> row in listData)
                {
                    using (DbCommand command = DbFactory.CreateCommand())
                    {
                        // Group key mode rewrites the labelRoleGroup column (index 7) from
                        // ';'-separated group system keys into ';'-separated group_id values. Rows
                        // with 7 or fewer entries are skipped.
                        if (row.Count > 7 && !String.IsNullOrEmpty(row[7]))
                        {
                            // Each key gets its own numbered parameter. Example: "G1;G2" gives
                            // :group_key0 and :group_key1 inside the IN list, and the key values
                            // are never placed in the SQL text.
                            string[] uploadLabelGroupKeys = row[7].Split(';');
                            List<string> groupKeyParameterNames = new List<string>();

                            command.Parameters.Clear();
                            for (int i = 0; i < uploadLabelGroupKeys.Length; i++)
                            {
                                groupKeyParameterNames.Add(":group_key" + i);
                                command.Parameters.Add(DbFactory.CreateParameter("group_key" + i, uploadLabelGroupKeys[i]));
                            }

                            command.Connection = ConnectionManager.GetConnection();
                            command.CommandText = string.Format("select group_id from mst_group where system_key in ({0})", string.Join(", ", groupKeyParameterNames));
                            using (DataSet dataSet = CommandUtility.GetDataSet(command))
                            {
                                string point = string.Empty;
                                // The column is cleared and rebuilt only from the groups found, so
                                // keys with no match are dropped. If none match, the column ends
                                // up empty, and Valid then leaves the label's role groups
                                // unchanged.
                                row[7] = string.Empty;

                                foreach (DataRow checkDataRow in dataSet.Tables[0].Rows)
                                {
                                    row[7] += point + checkDataRow["group_id"].ToString();
                                    point = ";";
                                }
                            }

                        }
                    }
                }
            }

            List<ItemRow> resultList = new List<ItemRow>();
            // Applies one validated row using the transaction bound to cmd. An insert without a
            // LabelId (action A, or M with no id) takes a new id from the sequence first, and
            // setting LabelId also recomputes LabelIdPath.
            Action<PutDataRow, DbCommand> fuAction = delegate(PutDataRow row, DbCommand cmd)
            {
                switch (row.DbAction)
                {
                    case QueryType.insert:
                        if (!row.LabelId.HasValue)
                        {
                            row.LabelId = GetNext_ReportlId();
                        }
                        row.Insert(cmd);
                        break;
                    case QueryType.update:
                        row.Update(cmd);
                        break;
                    case QueryType.delete:
                        row.Delete(cmd);
                        break;
                }
                // Runs for every action, including delete, and inside the same transaction as the
                // row's change.
                Set_ReportIdToSequence();

            };

            // Rows are processed in upload order, and each one gets a result entry whether it is
            // rejected, applied or rolled back.
            foreach (List<string> data in listData)
            {
                PutDataRow putData = new PutDataRow(this);
                putData.UploadedFields = data;
                // The upper key error is recorded before validation, so the Valid call stops at
                // its first check once this result gives a nonzero ErrorCode.
                if (upperKeyNotFound.Contains(data)) putData.SetResult(ResultCode.fieldErrorInput, PutDataRow.Fields.upperLabelId.ToString());
                if (putData.Valid())
                {
                    // tran is an instance field, so GetNext_ReportlId and Set_ReportIdToSequence,
                    // called from fuAction, pick up this row's transaction. Each row commits or
                    // rolls back on its own.
                    using (this.tran = this.ConnectionManager.GetConnection().BeginTransaction())
                    {
                        using (DbCommand command = DbFactory.CreateCommand())
                        {
                            try
                            {
                                command.Connection = this.tran.Connection;
                                command.Transaction = this.tran;
                                fuAction(putData, command);
                                this.tran.Commit();
                            }
                            catch (Exception e)
                            {
                                // A failing row is rolled back and reported as recordErrorDb; rows
                                // committed earlier stay committed, and processing continues with
                                // the next row.
                                this.tran.Rollback();
                                Global.logger.Error("Regist reportLabelMaster Rollback.", e);
                                putData.SetResult(ResultCode.recordErrorDb, string.Empty);
                            }
                        }
                    }
                }

                resultList.Add(putData);
            }

            if (errCode != 0) return CommonErrorGenerator.GenerateError(errCode); // エラー処理で登録処理を実施していない時はそのまま
            return GenerateResult(resultList);
        }
        /// <summary>
        /// 一覧取得(XML形式)
        /// </summary>
        /// <returns>取得結果</returns>
        protected XElement GetListXml()
        {
            // Starts as an empty conmas element, but the parse below replaces it whenever the
            // query succeeds.
            XElement retVal = new XElement("conmas");
            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = ConnectionManager.GetConnection();
                    
                    command.Parameters.Clear();
                    // The getXml statement's columns become the child elements of each record, and
                    // the code below reads one of them as labelId.
                    command.CommandText = queryXml.Element("baseQuery").Element("getXml").Value;
                    using (DataSet dataSet = CommandUtility.GetDataSet(command))
                    {
                        // Naming the DataSet and its table makes GetXml produce
                        // <conmas><recordElementName>…</recordElementName>…</conmas>, which is the
                        // output format.
                        dataSet.DataSetName = "conmas";
                        dataSet.Tables[0].TableName = recordElementName;
                        retVal = XElement.Parse(dataSet.GetXml());

                        if (retVal != null && retVal.Element(recordElementName) != null)
                        {
                            ConMasUtility conMasUtil = new ConMasUtility(ConnectionManager);

                            // Label role rows are loaded once for all labels and matched in memory
                            // against each record's labelId text.
                            using (DataTable tbLabelRole = conMasUtil.GetLabelRole(command, labelType, -1))
                            {
                                string roleGroupIdList = string.Empty;

                                foreach (XElement xReportLabel in retVal.Elements(recordElementName))
                                {
                                    roleGroupIdList = string.Empty;

                                    if (tbLabelRole.Rows.Count > 0)
                                    {
                                        // Matching compares strings, so mst_label_id must print
                                        // the same way as the labelId element, for example "15" on
                                        // both sides.
                                        if (tbLabelRole.Rows.OfType<DataRow>().Where(child => child["mst_label_id"].ToString() == xReportLabel.Element("labelId").Value).Count() > 0)
                                        {
                                            roleGroupIdList = string.Join(";", tbLabelRole.Rows.OfType<DataRow>().Where(child => child["mst_label_id"].ToString() == xReportLabel.Element("labelId").Value).Select(child => child["group_id"].ToString()));
                                        }
                                    }

                                    // Every record gets a labelRoleGroup element; it is empty when
                                    // the label has no role rows. Example: role rows (15,3) and
                                    // (15,5) give "3;5" for label 15.
                                    xReportLabel.Add(new XElement("labelRoleGroup", roleGroupIdList));
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.logger.Error("Get XML Error.", e);
                    throw e;
                }

                return retVal;
            }
        }

        /// <summary>
        /// 一覧取得(CSV形式)
        /// </summary>
        /// <returns>取得結果</returns>
        protected string GetListCsv()
        {
            // Each output line is the first column of the getCsv query followed by two quoted
            // fields, auto_delete and the role group list.
            StringBuilder retVal = new StringBuilder();

            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = ConnectionManager.GetConnection();

                    command.Parameters.Clear();
                    // The query has to return the CSV text for each label in column 0, plus
                    // mst_label_id and auto_delete columns, because all three are read below.
                    command.CommandText = queryXml.Element("baseQuery").Element("getCsv").Value;
                    using (DataSet dataSet = CommandUtility.GetDataSet(command))
                    {
                        // An empty result returns an empty string and skips the role lookup.
                        if (dataSet.Tables[0].Rows.Count > 0)
                        {
                            ConMasUtility conMasUtil = new ConMasUtility(ConnectionManager);

                            using (DataTable tbLabelRole = conMasUtil.GetLabelRole(command, labelType, -1))
                            {
                                string values = string.Empty;
                                string roleGroupIdList = string.Empty;
                                foreach (DataRow row in dataSet.Tables[0].Rows)
                                {
                                    // Example: column 0 "15,\"Name\"", auto_delete "0" and groups
                                    // "3;5" give 15,"Name","0","3;5", as long as escaping leaves
                                    // those values as they are.
                                    values = row[0].ToString();

                                    roleGroupIdList = string.Empty;

                                    if (tbLabelRole.Rows.Count > 0)
                                    {
                                        if (tbLabelRole.Rows.OfType<DataRow>().Where(child => child["mst_label_id"].ToString() == row["mst_label_id"].ToString()).Count() > 0)
                                        {
                                            roleGroupIdList = string.Join(";", tbLabelRole.Rows.OfType<DataRow>().Where(child => child["mst_label_id"].ToString() == row["mst_label_id"].ToString()).Select(child => child["group_id"].ToString()));
                                        }
                                    }

                                    values = AddCsvData(values, row["auto_delete"].ToString());
                                    values = AddCsvData(values, roleGroupIdList);

                                    retVal.AppendLine(values);
                                }

                            }

                        }
                    }
                }
                catch (Exception e)
                {
                    Global.logger.Error("Get CSV Error.", e);
                    throw e;
                }
            }

            // Csv形式で返却
            return retVal.ToString();
        }

        /// <summary>
        /// Csv用文字列セット
        /// </summary>
        /// <param name="csvValue">Csv文字</param>
        /// <param name="addValue">追加文字</param>
        /// <returns>結合文字</returns>
        private string AddCsvData(string csvValue, string addValue)
        {
            // Appends a comma and the value in double quotes after it passes through
            // EscapeCsvValue, so the quoting added here does not depend on what the value
            // contains.
            return csvValue + ",\"" + ConMasUtility.EscapeCsvValue(addValue) + "\"";
        }

        /// <summary>
        /// リポートラベル一覧取得
        /// </summary>
        /// <returns>結果XML</returns>
        public object GetList(ConMasHttpContext httpContext)
        {
            // Runs the same type check as Regist. For CSV the response content type and encoding
            // are set here, because a plain string is returned rather than an XElement.
            this.httpContext = httpContext;
            if (httpContext.Request.Params["type"] != APIBiz.FileType.xml.ToString()
                && httpContext.Request.Params["type"] != APIBiz.FileType.csv.ToString())
            {
                //エラーメッセージを出力して終了
                return CommonErrorGenerator.GenerateError(2);
            }

            try
            {
                if (httpContext.Request.Params["type"] == APIBiz.FileType.xml.ToString())
                {
                    return GetListXml();
                }
                else
                {
                    // The encoding comes from GetEncoding, the same source that Regist uses to
                    // read uploaded CSV.
                    httpContext.Response.ContentType = "text/plain";
                    httpContext.Response.ContentEncoding = GetEncoding();
                    return GetListCsv();
                }
            }
            catch (Exception e)
            {
                Global.logger.Error("Get ReportLabelMaster Error.", e);
                throw e;
            }
        }

        /// <summary>
        /// 追加・更新用クラス
        /// </summary>
        protected class PutDataRow : ItemRow
        {
            /// <summary>
            /// フィールド数
            /// </summary>
            public static int FIELDS_COUNT = 0;
            /// <summary>
            /// 必須フィールド数
            /// </summary>
            public static int FIELDS_COUNT_REQUIRED = 7;

            /// <summary>
            /// A row with more than 8 entries contains the autoDelete column (index 8); rows of
            /// exactly 7 or 8 entries are still accepted because FIELDS_COUNT_REQUIRED is 7.
            /// </summary>
            public static int FIELDS_COUNT_AUTODELETE = 8;
            /// <summary>
            /// フィールド詳細タイプ
            /// </summary>
            public enum Fields
            {
                /// <summary>
                /// The order of these members fixes column positions: action 0, labelId 1,
                /// upperLabelId 2, labelName 3, labelIconId 4, labelRemarks 5, displayNumber 6,
                /// labelRoleGroup 7, autoDelete 8, systemKey 9. Inserting or reordering a member
                /// shifts every index used in this file.
                /// </summary>
                action,
                labelId,
                upperLabelId,
                labelName,
                labelIconId,
                labelRemarks,
                displayNumber,
                labelRoleGroup,
                autoDelete,
                systemKey
            }

            /// <summary>
            /// Paths of the upper label used to build this label's own paths, and the path stored
            /// before this upload; Update compares against the last one to decide whether child
            /// paths must be rewritten.
            /// </summary>
            private string _upperLabelIdPath;
            private string _upperLabelNamePath;
            private string _beforeLabelIdPath;

            /// <summary>
            /// 存在フラグ
            /// </summary>
            public bool Exists { get; set; }

            /// <summary>
            /// 追加・更新用クラス
            /// </summary>
            public PutDataRow(ReportLabelMasterBizSys parent) : base(parent) {
                // Exists stays false until GetData finds the record, and Valid uses it to turn an
                // M row into an update or an insert.
                this.Exists = false;
            }

            /// <summary>
            /// 追加か、更新かを判定するプロパティ
            /// </summary>
            public QueryType DbAction { get; set; }

            /// <summary>
            /// Id格納プロパティ
            /// </summary>
            public String LabelIdPath { get; set; }

            /// <summary>
            /// Name格納プロパティ
            /// </summary>
            public String LabelNamePath { get; set; }

            private Int32? _labelId;
            /// <summary>
            /// LabelIdプロパティwithValidate
            /// </summary>
            public Int32? LabelId
            {
                get
                {
                    return _labelId;
                }
                set
                {
                    _labelId = value;
                    // Every assignment to LabelId rebuilds LabelIdPath from the current upper
                    // path. A null id gives an empty path, because null.ToString() on an Int32?
                    // gives "".
                    LabelIdPath = GetLabelIdPath(_upperLabelIdPath, _labelId.ToString());
                }
            }

            /// <summary>
            /// 上位Id格納プロパティ
            /// </summary>
            public Int32? UpperLabelId { get; set; }

            private String _labelName;
            /// <summary>
            /// LabelNameプロパティwithValidate
            /// </summary>
            public String LabelName
            {
                get
                {
                    return _labelName;
                }
                set
                {
                    _labelName = value;
                    // Like LabelId, assigning a name rebuilds LabelNamePath. The upper name path
                    // therefore has to be set before the name if the path is meant to include it.
                    LabelNamePath = GetLabelNamePath(_upperLabelNamePath, _labelName);
                }
            }

            /// <summary>
            /// アイコン区分格納プロパティ
            /// </summary>
            public String LabelIconId { get; set; }

            /// <summary>
            /// 表示順格納プロパティ
            /// </summary>
            public String DisplayNumber { get; set; }

            /// <summary>
            /// 備考格納プロパティ
            /// </summary>
            public String LabelRemarks { get; set; }
            
            /// <summary>
            /// binder経由での登録可否格納プロパティ
            /// </summary>
            public String AutoDelete { get; set; }

            /// <summary>
            /// binderリポートラベルID格納プロパティ
            /// </summary>
            public Int32? BinderRepId { get; set; }

            /// <summary>
            /// 対象者グループ格納プロパティ
            /// </summary>
            public List<int> LabelRoleGroupIdList { get; set; }

            /// <summary>
            /// システムキー格納プロパティ
            /// </summary>
            public String SystemKey { get; set; }

            /// <summary>
            /// 既存リポートラベル情報取得
            /// </summary>
            /// <param name="labelId">リポートラベルID</param>
            public void GetData(int labelId)
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        command.Connection = parentBiz.ConnectionManager.GetConnection();
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId));
                        // Loads the stored label through the query file's getDatasys statement,
                        // which has to return the columns read below, including label_id_path,
                        // label_name_path, upper_label_id_path and upper_label_name_path.
                        command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("getDatasys").Value;
                        using (DataSet dataSet = CommandUtility.GetDataSet(command))
                        {
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                // The name setter first builds a path from whatever upper name
                                // path is already held; the assignments just below then overwrite
                                // both paths with the stored values.
                                LabelName = dataSet.Tables[0].Rows[0]["label_name"].ToString();
                                if (dataSet.Tables[0].Rows[0]["upper_label_id"] == DBNull.Value)
                                {
                                    UpperLabelId = null;
                                }
                                else
                                {
                                    UpperLabelId = Int32.Parse(dataSet.Tables[0].Rows[0]["upper_label_id"].ToString());
                                }

                                LabelIdPath = dataSet.Tables[0].Rows[0]["label_id_path"].ToString();
                                LabelNamePath = dataSet.Tables[0].Rows[0]["label_name_path"].ToString();
                                _upperLabelIdPath = dataSet.Tables[0].Rows[0]["upper_label_id_path"].ToString();
                                _upperLabelNamePath = dataSet.Tables[0].Rows[0]["upper_label_name_path"].ToString();

                                // Keeps the stored id path separately so Update can see whether
                                // the edited row moved in the tree.
                                _beforeLabelIdPath = dataSet.Tables[0].Rows[0]["label_id_path"].ToString();
                                DisplayNumber = dataSet.Tables[0].Rows[0]["diplay_number"].ToString();
                                LabelIconId = dataSet.Tables[0].Rows[0]["label_icon_id"].ToString();
                                LabelRemarks = dataSet.Tables[0].Rows[0]["label_remarks"].ToString();
                                AutoDelete = dataSet.Tables[0].Rows[0]["auto_delete"].ToString();
                                SystemKey = dataSet.Tables[0].Rows[0]["system_key"].ToString();

                                // A non-null binder_rep_id marks a label whose name Valid refuses
                                // to change on update.
                                BinderRepId = dataSet.Tables[0].Rows[0]["binder_rep_id"] == DBNull.Value ? default(int?) : Int32.Parse(dataSet.Tables[0].Rows[0]["binder_rep_id"].ToString());

                                Exists = true;
                            }
                            else
                            {
                                Exists = false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Global.logger.Error("Get Data Error.", e);
                        throw e;
                    }
                }
            }

            /// <summary>
            /// アップロードされたデータのエラーチェック
            /// </summary>
            /// <returns>【成功】入力形式に誤りはない 【失敗】入力形式に誤りがある</returns>
            public override bool Valid()
            {
                // Stops immediately if a result was already set for this row, for example the
                // upper key error that Regist sets before calling Valid.
                if (this.ErrorCode != 0) return false;

                if (UploadedFields.Count < FIELDS_COUNT_REQUIRED)
                {
                    SetResult(ResultCode.recordErrorFormat, string.Empty);
                    return false;
                }

                // 処理種別判定
                CheckAction(Fields.action.ToString(), UploadedFields[(int)Fields.action]);
                // After CheckAction, the action column is compared below against the A, U, D and M
                // values of the Action type.
                if (this.ErrorCode != 0) return false;

                //　labelIdを必ず設定しないと登録できないため、labelIdはfieldErrorInput 
                if (UploadedFields[(int)Fields.action].Equals(Action.A.ToString()) || (UploadedFields[(int)Fields.action].Equals(Action.M.ToString()) && string.IsNullOrEmpty(UploadedFields[(int)Fields.labelId])))
                {
                    // Both A and M without an id leave LabelId null, so GetData is skipped;
                    // fuAction later takes an id from the sequence when the row is inserted.
                    LabelId = null;
                }
                else
                {
                    // リポートラベルID
                    CheckInt(Fields.labelId.ToString(), UploadedFields[(int)Fields.labelId], true, false);
                    if (this.ErrorCode != 0) return false;
                    // Any other action (U, D, or M with an id) needs a labelId that passes the
                    // required integer check and is then parsed.
                    LabelId = Int32.Parse(UploadedFields[(int)Fields.labelId]);
                }

                // The stored record is loaded before any uploaded value is applied, so fields
                // marked as ignore keep their stored values.
                if (LabelId != null)
                    GetData((int)LabelId);

                // autoDelete is only checked when the column exists, is not empty and is not
                // ignore; only "0" or "1" replaces the stored value, and any other number that
                // passes CheckInt leaves it as it was.
                if (UploadedFields.Count > FIELDS_COUNT_AUTODELETE && !string.IsNullOrEmpty(UploadedFields[(int)Fields.autoDelete]) && !IsIgnore(UploadedFields[(int)Fields.autoDelete]))
                {
                    // apiで作成したかどうかのチェック
                    CheckInt(Fields.autoDelete.ToString(), UploadedFields[(int)Fields.autoDelete], false, DbAction);
                    if (this.ErrorCode != 0) return false;
                    if (UploadedFields[(int)Fields.autoDelete] == "0" || UploadedFields[(int)Fields.autoDelete] == "1")
                    {
                        AutoDelete = UploadedFields[(int)Fields.autoDelete];
                    }
                }

                // 処理種別判定
                if (UploadedFields[(int)Fields.action].Equals(Action.A.ToString()))
                {
                    DbAction = QueryType.insert;
                }
                else if (UploadedFields[(int)Fields.action].Equals(Action.U.ToString()))
                {
                    DbAction = QueryType.update;
                }
                else if (UploadedFields[(int)Fields.action].Equals(Action.D.ToString()))
                {
                    DbAction = QueryType.delete;
                }
                else
                {
                    // For M, an id that matches an existing record becomes an update and anything
                    // else becomes an insert.
                    if (this.Exists)
                    {
                        DbAction = QueryType.update;
                    }
                    else
                    {
                        DbAction = QueryType.insert;
                    }
                }

                // Delete rows need only a valid labelId; none of the remaining columns is checked.
                if (DbAction.Equals(QueryType.delete)) return true;

                // 上位ID(上位IDを存在確認した上で登録)
                CheckInt(Fields.upperLabelId.ToString(), UploadedFields[(int)Fields.upperLabelId], false, DbAction);
                if (this.ErrorCode != 0) return false;

                // 値が存在するかつignoreでなかったら(ignore以外で上位IDに値があったら)
                if (!String.IsNullOrEmpty(UploadedFields[(int)Fields.upperLabelId]) && !IsIgnore(UploadedFields[(int)Fields.upperLabelId]))
                {
                    // リポートラベル情報
                    GetUpperData(UploadedFields[(int)Fields.upperLabelId]);

                    // An upper id with no matching record is marked as an input error, but
                    // checking continues, and the CheckString result test below returns false for
                    // this row.
                    if (String.IsNullOrEmpty(_upperLabelIdPath))
                    {
                        SetResult(ResultCode.fieldErrorInput, Fields.upperLabelId.ToString());

                    }
                }

                // ignore判定
                if (!IsIgnore(UploadedFields[(int)Fields.upperLabelId]))
                {
                    // Unless the column is ignore, an empty upper id makes this a top-level label,
                    // and SetUpperData with empty paths reduces both paths to the label's own id
                    // and name.
                    if (String.IsNullOrEmpty(UploadedFields[(int)Fields.upperLabelId]))
                    {
                        UpperLabelId = null;
                        SetUpperData(String.Empty, String.Empty);
                    }
                    else
                    {
                        // Only reached when CheckInt accepted the value; in system key mode Regist
                        // has already turned the key into an id here.
                        UpperLabelId = Int32.Parse(UploadedFields[(int)Fields.upperLabelId]);
                    }
                }

                // リポートラベル名称
                CheckString(Fields.labelName.ToString(), UploadedFields[(int)Fields.labelName], true, DbAction);
                if (this.ErrorCode != 0) return false;

                if (!IsIgnore(UploadedFields[(int)Fields.labelName]))
                {
                    // 更新時にバインダ施工ラベルを変更しないようにする
                    if (DbAction.Equals(QueryType.update))
                    {
                        // Rename protection only applies when the stored record exists and has a
                        // binder id. Example: a stored name "A" and an upload of "B" rejects the
                        // row with fieldError.
                        if (Exists && BinderRepId != null && this.LabelName != UploadedFields[(int)Fields.labelName])
                        {
                            Global.logger.Error("label name of binder label cannot be changed. labelId:" + LabelId);
                            SetResult(ResultCode.fieldError, Fields.labelName.ToString());

                            return false;
                        }
                    }

                    LabelName = UploadedFields[(int)Fields.labelName];
                }

                // An insert must end up with a non-empty name after applying the upload.
                if (DbAction == QueryType.insert)
                {
                    if (!(this.LabelName.Length > 0))
                    {
                        SetResult(ResultCode.fieldErrorInput, Fields.labelName.ToString());
                        return false;
                    }
                }


                //　リポートラベル備考
                CheckString(Fields.labelRemarks.ToString(), UploadedFields[(int)Fields.labelRemarks], false, DbAction);
                if (this.ErrorCode != 0) return false;

                if (!IsIgnore(UploadedFields[(int)Fields.labelRemarks])) this.LabelRemarks = UploadedFields[(int)Fields.labelRemarks];

                //　リポートアイコン区分
                CheckInt(Fields.labelIconId.ToString(), UploadedFields[(int)Fields.labelIconId], false, DbAction);
                if (this.ErrorCode != 0) return false;

                if (!IsIgnore(UploadedFields[(int)Fields.labelIconId])) LabelIconId = UploadedFields[(int)Fields.labelIconId];
                


                // The icon must be an integer from 1 to 10. Example: 10 passes, while 0, 11 or
                // text fails, and so does an empty icon on an insert when the column was left as
                // ignore.
                int convInt = -1;

                // アイコンを確認
                if (Int32.TryParse(LabelIconId, out convInt))
                {
                    if (0 >= convInt || convInt >= 11)
                    {
                        SetResult(ResultCode.fieldErrorInput, Fields.labelIconId.ToString());
                        return false;
                    }
                }
                else
                {
                    SetResult(ResultCode.fieldErrorInput, Fields.labelIconId.ToString());
                    return false;
                }


                //　表示順
                CheckInt(Fields.displayNumber.ToString(), UploadedFields[(int)Fields.displayNumber], false, DbAction);
                if (this.ErrorCode != 0) return false;
                if (!IsIgnore(UploadedFields[(int)Fields.displayNumber])) DisplayNumber = UploadedFields[(int)Fields.displayNumber];

                // 対象者グループ
                if (UploadedFields.Count > (int)Fields.labelRoleGroup && !String.IsNullOrEmpty(UploadedFields[(int)Fields.labelRoleGroup]) && !IsIgnore(UploadedFields[(int)Fields.labelRoleGroup]))
                {
                    this.LabelRoleGroupIdList = new List<int>();

                    // "-1" alone means remove all role groups: InsertLabelRole deletes the
                    // existing rows and adds none.
                    if (UploadedFields[(int)Fields.labelRoleGroup].Trim() == "-1")
                    {
                        LabelRoleGroupIdList.Add(-1);
                    }
                    else
                    {
                        // Empty entries are dropped, so "3;;5" gives [3, 5]; each entry must pass
                        // CheckInt before it is parsed.
                        foreach (String roleGroup in UploadedFields[(int)Fields.labelRoleGroup].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            CheckInt(Fields.labelRoleGroup.ToString(), roleGroup, false, DbAction);
                            if (this.ErrorCode != 0) return false;

                            this.LabelRoleGroupIdList.Add(Int32.Parse(roleGroup));
                        }

                        // グループが存在するかを確認
                        using (DbCommand command = DbFactory.CreateCommand())
                        {
                            command.Connection = parentBiz.ConnectionManager.GetConnection();
                            // This command opens its connection explicitly before ExistsGroup uses
                            // it.
                            command.Connection.Open();

                            ConMasUtility conMasUtility = new ConMasUtility(parentBiz.ConnectionManager);

                            // Rejects the row when the group check fails for the list that was
                            // given. A list of only empty entries leaves the role groups as they are.
                            if (this.LabelRoleGroupIdList.Count > 0 && !conMasUtility.ExistsGroup(command, this.LabelRoleGroupIdList))
                            {
                                SetResult(ResultCode.fieldErrorInput, Fields.labelRoleGroup.ToString());

                                return false;
                            }
                        }
                    }
                }


                // システムキー
                if (UploadedFields.Count > (int)Fields.systemKey)
                {
                    // systemKey is only read when the row has all 10 columns; in system key mode
                    // Regist pads rows to that length and fills this column with the original key.
                    CheckString(Fields.systemKey.ToString(), UploadedFields[(int)Fields.systemKey], false, DbAction);
                    if (this.ErrorCode != 0) return false;
                    if (!IsIgnore(UploadedFields[(int)Fields.systemKey])) SystemKey = UploadedFields[(int)Fields.systemKey];
                }


                return true;
            }

            /// <summary>
            /// 上位IDパス格納関数
            /// </summary>
            private void SetUpperData(String upperLabelIdPath, String upperLabelNamePath)
            {
                // Stores the upper paths and then recomputes both of this label's paths from them
                // and the current LabelId and LabelName.
                _upperLabelIdPath = upperLabelIdPath;
                _upperLabelNamePath = upperLabelNamePath;

                LabelIdPath = GetLabelIdPath(_upperLabelIdPath, LabelId.ToString());
                LabelNamePath = GetLabelNamePath(_upperLabelNamePath, LabelName);
            }

            /// <summary>
            /// リポートラベル情報取得
            /// </summary>
            private void GetUpperData(String upperLabelId)
            {
                // Looks up the upper label with the query file's getUpperData statement; when it
                // is not found, both upper paths become empty, and Valid reports that as an
                // upperLabelId error.
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        command.Connection = parentBiz.ConnectionManager.GetConnection();
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", upperLabelId));
                        command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("getUpperData").Value;
                        using (DataSet dataSet = CommandUtility.GetDataSet(command))
                        {
                            if (dataSet.Tables[0].Rows.Count > 0)
                            {
                                _upperLabelIdPath = dataSet.Tables[0].Rows[0]["label_id_path"].ToString();
                                _upperLabelNamePath = dataSet.Tables[0].Rows[0]["label_name_path"].ToString();
                            }
                            else
                            {
                                _upperLabelIdPath = String.Empty;
                                _upperLabelNamePath = String.Empty;
                            }
                        }

                        // Example: upper id path "1/4" and LabelId 7 give "1/4/7"; while LabelId
                        // is still null, as on an insert, the id path stays empty until fuAction
                        // assigns an id.
                        LabelIdPath = GetLabelIdPath(_upperLabelIdPath, LabelId.ToString());
                        LabelNamePath = GetLabelNamePath(_upperLabelNamePath, LabelName);

                    }
                    catch (Exception e)
                    {
                        Global.logger.Error("Get Upper Data Error.", e);
                        throw e;
                    }
                }
            }

            /// <summary>
            /// パラメータ追加
            /// </summary>
            /// <param name="command">データベースアクセスオブジェクト</param>
            private void AddCommandParam(DbCommand command)
            {
                // 任意の箇所は値が存在しない場合、Nullを入れてエラーを阻止する
                Action<string, object> fuAddParameter = delegate(string param, object value)
                             {
                                 command.Parameters.Add(DbFactory.CreateParameter(param, value));
                             };

                // The parameter names here have to match those in the query file's insertsys and
                // updatesys statements. The colour parameters are always passed as DBNull.
                fuAddParameter("mst_label_id", this.LabelId);
                fuAddParameter("upper_label_id", this.UpperLabelId);
                fuAddParameter("label_name", this.LabelName);
                fuAddParameter("label_id_path", this.LabelIdPath);
                fuAddParameter("label_name_path", this.LabelNamePath);
                fuAddParameter("label_icon_id", this.LabelIconId);
                fuAddParameter("label_back_color", DBNull.Value);
                fuAddParameter("label_fore_color", DBNull.Value);
                fuAddParameter("label_remarks", this.LabelRemarks);
                fuAddParameter("diplay_number", this.DisplayNumber);
                // An empty AutoDelete is written as "0" and is also kept on the row.
                if (string.IsNullOrEmpty(this.AutoDelete))
                {
                    this.AutoDelete = "0";
                }
                fuAddParameter("auto_delete", this.AutoDelete);
                fuAddParameter("system_key", this.SystemKey);
            }

            /// <summary>
            /// リポートラベルのパスを対象に更新
            /// </summary>
            /// <param name="command"></param>
            private void UpdateChildPath(DbCommand command)
            {
                // Rewrites the paths of every descendant after this label has moved. It runs on
                // the caller's command, and so inside the row's transaction.
                string labelTypeKey = ((ReportLabelMasterBizSys)parentBiz).labelType;
                LabelManager labelManager = new LabelManager();

                // 配下の要素を取得
                command.CommandText = "select mst_label_id, label_id_path, label_name_path from mst_label_" + labelTypeKey + " where label_id_path like :label_id_path";
                command.Parameters.Clear();
                // Matches on the path as stored before the update. Example: "1/4" matches "1/4/7"
                // and "1/4/7/9" but not "1/45", because the pattern adds a separator before the
                // wildcard.
                command.Parameters.Add(DbFactory.CreateParameter("label_id_path", _beforeLabelIdPath + "/%"));
                // The matching rows are loaded completely before the loop starts, so reusing the
                // same command for each update does not disturb the list being walked.
                using (DataTable tableLabels = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in tableLabels.Rows)
                    {
                        string LabelIdPath = string.Empty;
                        string LabelNamePath = string.Empty;

                        // These local variables hide the properties of the same names;
                        // CreateLabelPath fills them for the child id given, and the update below
                        // writes them out.
                        labelManager.CreateLabelPath(Int32.Parse(row["mst_label_id"].ToString()), command, labelTypeKey, ref LabelIdPath, ref LabelNamePath);

                        // labelIdPathの置き換え
                        command.CommandText = "update mst_label_" + labelTypeKey
                                    + " set " +
                                        " label_id_path = :label_id_path "
                                        + ", label_name_path = :label_name_path "
                                    + " where mst_label_id = :mst_label_id";
                        // Each update resets the parameters because the same command was just used
                        // by CreateLabelPath and by the previous update.
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", Int32.Parse(row["mst_label_id"].ToString())));
                        command.Parameters.Add(DbFactory.CreateParameter("label_id_path", LabelIdPath));
                        command.Parameters.Add(DbFactory.CreateParameter("label_name_path", LabelNamePath));

                        command.ExecuteNonQuery();
                    }
                }
            }

            /// <summary>
            /// API登録
            /// </summary>
            public void Insert(DbCommand command)
            {
                // Parameters are cleared first because the command may still hold parameters from
                // an earlier statement in the same transaction.
                command.Parameters.Clear();
                AddCommandParam(command);
                // AddCommandParamSystem adds the registration and update audit parameters; these
                // come from the base class.
                AddCommandParamSystem(command);

                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("insertsys").Value;
                command.ExecuteNonQuery();

                InsertLabelRole(command);
            }

            /// <summary>
            /// API更新
            /// </summary>
            public void Update(DbCommand command)
            {
                command.Parameters.Clear();
                AddCommandParam(command);
                AddCommandParamUpdate(command);

                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("updatesys").Value;
                // Runs updatesys with the values assembled by Valid; fields left as ignore were
                // filled from the stored record by GetData.
                command.ExecuteNonQuery();

                // pathが違う場合は配下の要素を更新
                if (!this.LabelIdPath.Equals(_beforeLabelIdPath))
                {
                    // 配下で親がいないデータが存在しているので、パスを全て取得する
                    UpdateChildPath(command);

                }

                InsertLabelRole(command);
            }

            /// <summary>
            /// API削除
            /// </summary>
            public void Delete(DbCommand command)
            {
                // Deletes by id only, with the query file's delete statement; role rows and child
                // labels are left to that statement.
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", this.LabelId));

                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("delete").Value;
                command.ExecuteNonQuery();
            }



            /// <summary>
            /// API 対象者情報登録
            /// </summary>
            public void InsertLabelRole(DbCommand command)
            {
                // A null or empty list means the upload gave no role groups, so the existing role
                // rows for the label are kept.
                if (this.LabelRoleGroupIdList == null || this.LabelRoleGroupIdList.Count == 0) return;

                // 存在関係なく、対象者情報を削除
                {
                    // Any non-empty list first removes every role row of this label, so the rows
                    // inserted below replace the previous set instead of adding to it.
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", this.LabelId));

                    command.CommandText = "DELETE FROM " + ((ReportLabelMasterBizSys)parentBiz).labelType + "_label_role WHERE mst_label_id = :mst_label_id";

                    command.ExecuteNonQuery();
                }

                // 登録
                if (this.LabelRoleGroupIdList[0] == -1) return;

                // Inserts one role row per group id with audit parameters. Example: [3, 5] for
                // label 15 gives rows (15,3) and (15,5) in rep_label_role when labelType is "rep".
                foreach (int roleGroup in this.LabelRoleGroupIdList)
                {
                    command.Parameters.Clear();

                    StringBuilder commandText = new StringBuilder();
                    commandText.Append(" INSERT INTO " + ((ReportLabelMasterBizSys)parentBiz).labelType + "_label_role (");
                    commandText.Append("    mst_label_id");
                    commandText.Append("  , group_id");
                    commandText.Append("  , sys_regist_term");
                    commandText.Append("  , sys_regist_user");
                    commandText.Append("  , sys_regist_time");
                    commandText.Append("  , sys_update_term");
                    commandText.Append("  , sys_update_user");
                    commandText.Append("  , sys_update_time");
                    commandText.Append("  ) VALUES (");

                    commandText.Append("    :mst_label_id");
                    commandText.Append("  , :group_id");
                    commandText.Append("  , :sys_regist_term");
                    commandText.Append("  , :sys_regist_user");
                    commandText.Append("  , :sys_regist_time");
                    commandText.Append("  , :sys_update_term");
                    commandText.Append("  , :sys_update_user");
                    commandText.Append("  , :sys_update_time");
                    commandText.Append(" )");

                    command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", this.LabelId));
                    command.Parameters.Add(DbFactory.CreateParameter("group_id", roleGroup));

                    AddCommandParamSystem(command);

                    command.CommandText = commandText.ToString();

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Builds an id path by appending the id to the upper path with "/"; an empty id gives
            /// "", and an empty upper path gives the id alone. Example: ("1/4","7") gives "1/4/7".
            /// </summary>
            private string GetLabelIdPath(string upperIdPath, string labelId)
            {
                if (String.IsNullOrEmpty(labelId))
                {
                    return String.Empty;
                }
                else
                {
                    if (String.IsNullOrEmpty(upperIdPath))
                    {
                        return labelId;
                    }
                    else
                    {
                        return upperIdPath + "/" + labelId;
                    }
                }
            }

            /// <summary>
            /// Same rule for names: ("Root/Sub","Leaf") gives "Root/Sub/Leaf", an empty upper path
            /// gives "Leaf", and an empty name gives "".
            /// </summary>
            private string GetLabelNamePath(string upperNamePath, string labelName)
            {
                if (String.IsNullOrEmpty(labelName))
                {
                    return String.Empty;
                }
                else
                {
                    if (String.IsNullOrEmpty(upperNamePath))
                    {
                        return labelName;
                    }
                    else
                    {
                        return upperNamePath + "/" + labelName;
                    }
                }
            }
        }
    }
}

/*
 * Exposes definition-label registration and listing as API operations over a database, with SQL
 * text taken from an XML file loaded in the constructor. Regist reads an uploaded XML or CSV file
 * into rows of strings, has a PutDataRow validate each row, then inserts or deletes each valid row
 * in its own transaction and returns per-row results. GetList checks the request parameters and
 * returns either an XML document or CSV text, optionally keeping only rows for which
 * AuthorityCheck allows the current user. The nested PutDataRow class turns one uploaded row into
 * typed values and holds the SQL parameters for its insert or delete.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    public class DefinitionLabelBiz : APIBiz
    {
        protected string UserId { get; set; }

        public DefinitionLabelBiz()
            : base()
        {
            // XML定義ファイル読み込み
            this.xmlFileName = "DefinitionLabelBiz.xml";
            // The AppSettings value is joined to the file name by plain string concatenation, so
            // it must already end with a path separator.
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + this.xmlFileName);
            // FIELDS_COUNT is static and is only set here, so ReadDataFromXml and PutDataRow.Valid
            // depend on a DefinitionLabelBiz having been constructed first; with the three enum
            // members it becomes 3.
            PutDataRow.FIELDS_COUNT = Enum.GetValues(typeof(PutDataRow.Fields)).Length;
        }

        /// <summary>
        /// XMLファイルから読み込んだデータを取得します。
        /// </summary>
        /// <param name="inputStream">XMLファイルのストリーム</param>
        /// <returns>登録を要求しているデータ</returns>
        protected List<List<string>> ReadDataFromXml(Stream inputStream)
        {
            // Loading and reading are wrapped separately so the log message tells whether parsing
            // the stream or walking its elements failed; both rethrow to the caller.
            XElement rootElement = null;
            try
            {
                rootElement = XElement.Load(XmlReader.Create(inputStream));
            }
            catch (Exception e)
            {
                // パースエラーなら500エラー
                Global.logger.Error("Open XML File Error.", e);
                throw e;
            }
            // A missing child element becomes an empty string rather than null, so every record
            // keeps a value in each column position.
            Func<XElement, string> getValue = (XElement element) => (element == null) ? string.Empty : element.Value;

            try
            {
                List<List<string>> uploadedData = new List<List<string>>();
                // Only direct children named definitionLabel become records; any other element
                // under the root is ignored.
                foreach (var recordElement in rootElement.Elements("definitionLabel"))
                {
                    var record = new List<string>(PutDataRow.FIELDS_COUNT);
                    // Columns are filled in enum declaration order (action, defTopId, labelId),
                    // which is the order Valid indexes by. For example, a definitionLabel with
                    // action A and defTopId 5 but no labelId yields ["A", "5", ""].
                    foreach (PutDataRow.Fields value in Enum.GetValues(typeof(PutDataRow.Fields)))
                        record.Add(getValue(recordElement.Element(value.ToString())));
                    uploadedData.Add(record);
                }
                return uploadedData;
            }
            catch (Exception e)
            {
                // パースエラーなら500エラー
                Global.logger.Error("Read XML File Error.", e);
                throw e;
            }
        }

        public XElement Regist(ConMasHttpContext httpContext)
        {
            int errorCode = 0;
            this.httpContext = httpContext;

            // A missing type parameter is null, fails both comparisons and gets the same error as
            // an unknown type.
            if (  httpContext.Request.Params["type"] != FileType.xml.ToString()
                && httpContext.Request.Params["type"] != FileType.csv.ToString())
            {
                // テンプレートのタイプが未指定なら400エラー
                return CommonErrorGenerator.GenerateError(2);
            }
            else if (httpContext.Request.Files.Count <= 0)
            {
                // リクエストにファイルがなければ400エラー
                return CommonErrorGenerator.GenerateError(2);
            }
            List<List<string>> uploadedData;
            if (httpContext.Request.Params["type"] == FileType.xml.ToString())
            {
                uploadedData = ReadDataFromXml(httpContext.Request.Files[0].InputStream);
            }
            else
            {
                uploadedData = ReadDataFromCsv(httpContext.Request.Files[0].InputStream, GetEncoding(), false);
            }
            // Every uploaded record is added to this list whether or not it passed validation, so
            // the response reports one result per input row.
            var resultList = new List<ItemRow>();
            // Valid sets DbAction to insert or delete before it returns true, and only valid rows
            // reach this action.
            var transactionAction = new Action<PutDataRow, DbCommand>((row, cmd) =>
            {
                switch (row.DbAction)
                {
                    case QueryType.insert:
                        row.Insert(cmd);
                        break;
                    case QueryType.delete:
                        row.Delete(cmd);
                        break;
                    default:
                        break;
                }
            });
            // アプリのIDERファイルからインポートした定義体マスターは整合性が取れていないため
            // データの整合性チェックは簡易的なものにとどめ定義体存在チェックは行わない
            foreach (var record in uploadedData)
            {
                // Each row gets a reference to this object, which is how Insert and Delete reach
                // the shared queryXml.
                var putData = new PutDataRow(this);
                putData.UploadedFields = record;
                if (putData.Valid())
                {
                    // Each valid row uses its own transaction. A database failure rolls back only
                    // that row and marks it recordErrorDb, and rows already committed stay
                    // committed.
                    using (tran = ConnectionManager.GetConnection().BeginTransaction())
                    {
                        using (var cmd = DbFactory.CreateCommand())
                        {
                            try
                            {
                                // The command has to be bound to the transaction's connection and
                                // to the transaction itself before Insert or Delete runs, or its
                                // statements would not be covered by Commit or Rollback.
                                cmd.Connection = tran.Connection;
                                cmd.Transaction = tran;
                                transactionAction(putData, cmd);
                                tran.Commit();
                            }
                            catch (Exception e)
                            {
                                tran.Rollback();
                                Global.logger.Error("Regist DefinitionLabel Rollback.", e);
                                putData.SetResult(ResultCode.recordErrorDb);
                            }
                        }
                    }
                }
                resultList.Add(putData);
            }
            if (errorCode != 0)
            {
                // DB取得でエラーが発生した場合は500エラー
                return CommonErrorGenerator.GenerateError(errorCode);
            }
            // 登録結果を返す
            return GenerateResult(resultList);
        }

        /// <summary>
        /// Unlike the authorized variant, the XML shape here follows the columns returned by the
        /// getXml query rather than a fixed list of elements.
        /// </summary>
        protected XElement GetListXml()
        {
            // XML作成用の要素
            XElement conmas = new XElement("conmas");
            using (var cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = this.ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();
                    cmd.CommandText = queryXml.Element("baseQuery").Element("getXml").Value;
                    using (var ds = cmd.GetDataSet())
                    {
                        // Renaming the data set and table makes DataSet.GetXml produce a conmas
                        // root with one definitionLabel element per row, each column becoming a
                        // child element. The empty conmas created above is returned only if no
                        // exception occurs and this assignment is skipped, which cannot happen on
                        // success.
                        ds.DataSetName = "conmas";
                        ds.Tables[0].TableName = "definitionLabel";
                        conmas = XElement.Parse(ds.GetXml());
                    }
                }
                catch (Exception e)
                {
                    Global.logger.Error("Get XML Error.", e);
                    throw e;
                }
            }
            return conmas;
        }

        protected XElement GetListXmluseAuth()
        {
            // XML作成用の要素
            XElement conmas = new XElement("conmas");
            using (var cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = this.ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();
                    // UserId must already be set, which GetList does before dispatching here.
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", UserId));
                    cmd.CommandText = queryXml.Element("baseQuery").Element("getXmlAuth").Value;
                    using (var dt = cmd.GetDataSet().Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // AuthorityCheck issues a further query for every row, so a result
                            // with n rows costs n + 1 database round trips.
                            if (AuthorityCheck(row["labelId"].ToString()))
                            {
                                // The element is built field by field, so only these eight columns
                                // appear in the output; any other column the query returns is
                                // dropped.
                                XElement definitionLabel = new XElement("definitionLabel");
                                definitionLabel.Add(new XElement("defTopId", row["defTopId"].ToString()));
                                definitionLabel.Add(new XElement("labelId", row["labelId"].ToString()));
                                definitionLabel.Add(new XElement("registTerm", row["registTerm"].ToString()));
                                definitionLabel.Add(new XElement("registUser", row["registUser"].ToString()));
                                definitionLabel.Add(new XElement("registTime", row["registTime"].ToString()));
                                definitionLabel.Add(new XElement("updateTerm", row["updateTerm"].ToString()));
                                definitionLabel.Add(new XElement("updateUser", row["updateUser"].ToString()));
                                definitionLabel.Add(new XElement("updateTime", row["updateTime"].ToString()));
                                conmas.Add(definitionLabel);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.logger.Error("Get XML Error.", e);
                    throw e;
                }
            }
            return conmas;
        }

        /// <summary>
        /// Returns true unless the checkAncestor query, given this label id and the current UserId,
        /// returns at least one row. An empty result therefore permits the row.
        /// </summary>
        private bool AuthorityCheck (string repLabelId)
        {
            // The command's connection is not closed here; it comes from the shared
            // ConnectionManager, which keeps ownership of it.
            bool retVal = true;

            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.ConnectionManager.GetConnection();
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", repLabelId));
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", UserId));
                cmd.CommandText = queryXml.Element("baseQuery").Element("checkAncestor").Value;
                using (var dt = cmd.GetDataSet().Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        retVal = false;
                    }
                }
                return retVal;
            }
        }

        protected string GetListCsv()
        {
            // CSV作成用の要素
            var csv = new System.Text.StringBuilder();
            using (var cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = this.ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();
                    cmd.CommandText = queryXml.Element("baseQuery").Element("getCsv").Value;
                    using (var ds = cmd.GetDataSet())
                    {
                        // Each row's first column is taken as one complete, preformatted CSV line.
                        // With no rows the result is an empty string.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // CSVの一行
                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                csv.AppendLine(row[0].ToString());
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
            return csv.ToString();
        }

        protected string GetListCsvuseAuth()
        {
            // CSV作成用の要素
            var csv = new System.Text.StringBuilder();
            using (var cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = this.ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", UserId));
                    cmd.CommandText = queryXml.Element("baseQuery").Element("getCsvAuth").Value;
                    using (var ds = cmd.GetDataSet())
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // CSVの一行
                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                // Here the CSV text is read from the column named csv, and labelId
                                // is used only for the permission filter.
                                if (AuthorityCheck(row["labelId"].ToString()))
                                {
                                    csv.AppendLine(row["csv"].ToString());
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
            return csv.ToString();
        }

        /// <summary>
        /// Returns an XElement for type=xml and a string for type=csv, so callers must check the
        /// runtime type of the result. UserId is captured first because the authorized queries read
        /// it.
        /// </summary>
        public object GetList(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            UserId = httpContext.UserInfo.UserId;

            if (  httpContext.Request.Params["type"] != FileType.xml.ToString()
               && httpContext.Request.Params["type"] != FileType.csv.ToString())
            {
                // テンプレートのタイプが未指定なら400エラー
                return CommonErrorGenerator.GenerateError(2);
            }
            // useAuth may be omitted, which means no filtering. When present it must be exactly
            // "0" or "1"; "0" behaves like omission.
            if (httpContext.Request.Params["useAuth"] != null)
            {
                if (  httpContext.Request.Params["useAuth"] != "0"
                    && httpContext.Request.Params["useAuth"] != "1")
                {
                    // 認可チェックを行うかが未指定なら400エラー
                    return CommonErrorGenerator.GenerateError(2);
                }
            }

            try
            {
                if (httpContext.Request.Params["type"] == FileType.xml.ToString())
                {
                    if (httpContext.Request.Params["useAuth"] == "1")
                    {
                        return GetListXmluseAuth();
                    }
                    else
                    {
                        return GetListXml();
                    }
                }
                else
                {
                    // For CSV the content type and encoding are set on the response before the
                    // body is built, so the text is written with the same encoding GetEncoding
                    // supplies for uploads.
                    httpContext.Response.ContentType = "text/plain";
                    httpContext.Response.ContentEncoding = GetEncoding();
                    if (httpContext.Request.Params["useAuth"] == "1")
                    {
                        return GetListCsvuseAuth();
                    }
                    else
                    {
                        return GetListCsv();
                    }
                }
            }
            catch (Exception e)
            {
                Global.logger.Error("Get DefinitionLabel Error.", e);
                throw e;
            }

        }

        #region Putのデータ
        /// <summary>
        /// Holds one uploaded row. Valid fills the typed properties, and Insert or Delete reads
        /// them into SQL parameters afterwards.
        /// </summary>
        protected class PutDataRow : APIBiz.ItemRow
        {
            /// <summary>
            /// 一行分のフィールド数。
            /// </summary>
            public static int FIELDS_COUNT;
            private int? _defTopId;
            /// <summary>
            /// The declaration order here fixes both the column positions in an uploaded row and
            /// the element names read from XML.
            /// </summary>
            public enum Fields
            {
                action ,
                defTopId ,
                labelId
            }
            /// <summary>
            /// 既に登録済みか。
            /// </summary>
            public bool Exists { get; set; }

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            /// <param name="parent">親ビジネス</param>
            public PutDataRow(DefinitionLabelBiz parent)
                : base(parent)
            {
                Exists = false;
            }

            /// <summary>
            /// DBに対してどのような処理を行うか。
            /// </summary>
            public QueryType DbAction { get; set; }
            /// <summary>
            /// 定義体トップオブジェクトID
            /// </summary>
            public int? DefTopId
            {
                get => _defTopId;
                set => _defTopId = value;
            }
            /// <summary>
            /// 部品ラベルオブジェクトID。
            /// </summary>
            public int LabelId { get; set; }

            /// <summary>
            /// 必須かチェック
            /// </summary>
            /// <returns>有効ならtrue、無効ならfalse。</returns>
            public override bool Valid()
            {
                // An error already recorded on the row makes it invalid straight away without
                // running the other checks.
                if (ErrorCode != 0) return false;
                // A row with too many or too few columns is rejected as a format error before any
                // single field is looked at.
                if (UploadedFields.Count != FIELDS_COUNT)
                {
                    // フィールドの数が合わなければ「フォーマットエラー」
                    SetResult(ResultCode.recordErrorFormat);
                    return false;
                }
                // 処理区分をチェック
                CheckAction(Fields.action.ToString(), UploadedFields[0]);
                if ((ErrorCode != 0)) return false;
                // For an enum backed by int, GetHashCode returns the underlying value, so this
                // indexes column 0 for action, 1 for defTopId and 2 for labelId. The match is
                // exact and case-sensitive against "A" and "D".
                if (!UploadedFields[Fields.action.GetHashCode()].Equals(Action.A.ToString()) &&
                    !UploadedFields[Fields.action.GetHashCode()].Equals(Action.D.ToString()))
                {
                    SetResult(ResultCode.fieldErrorInput, Fields.action.ToString());
                    return false;
                }
                // "A" maps to insert and "D" to delete. No other value gets here because of the
                // check above.
                if (UploadedFields[Fields.action.GetHashCode()].Equals(Action.A.ToString()))
                {
                    DbAction = QueryType.insert;
                }
                else
                {
                    DbAction = QueryType.delete;
                }

                // 定義トップオブジェクトIDをチェック
                CheckInt(Fields.defTopId.ToString(), UploadedFields[Fields.defTopId.GetHashCode()], true, false);
                if (ErrorCode != 0) return false;
                // int.Parse runs only after CheckInt has left ErrorCode at zero, so it depends on
                // that check having accepted the text.
                DefTopId = int.Parse(UploadedFields[Fields.defTopId.GetHashCode()]);
                // 部品ラベルオブジェクトIDをチェック
                CheckInt(Fields.labelId.ToString(), UploadedFields[Fields.labelId.GetHashCode()], true, false);
                if (ErrorCode != 0) return false;
                LabelId = int.Parse(UploadedFields[Fields.labelId.GetHashCode()]);

                return true;
            }

            /// <summary>
            /// Insert uses this helper, while Delete adds the same two parameters inline. The
            /// parameter names must match those used in the insert and delete SQL in queryXml.
            /// </summary>
            private void AddCommandParam(DbCommand command)
            {
                Action<string, object> addParam =
                    (string param, object value) => command.Parameters.Add(DbFactory.CreateParameter(param, value));
                addParam("def_top_id", DefTopId);
                addParam("mst_label_id", LabelId);
            }

            public void Insert(DbCommand command)
            {
                // Clearing first ensures only this row's parameters are attached when the command
                // runs.
                command.Parameters.Clear();
                this.AddCommandParam(command);
                // Insert also gets the system parameters from the base class, which Delete does
                // not add.
                this.AddCommandParamSystem(command);
                command.CommandText = this.parentBiz.queryXml.Element("baseQuery").Element("insert").Value;
                command.ExecuteNonQuery();
            }

            public void Delete(DbCommand command)
            {
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", DefTopId));
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", LabelId));
                // Deletion is keyed on the pair of defTopId and labelId, the same two values the
                // insert writes.
                command.CommandText = this.parentBiz.queryXml.Element("baseQuery").Element("delete").Value;
                command.ExecuteNonQuery();
            }
        }
        #endregion
    }
}

/*
 * Handles the report-label API: it uploads XML or CSV rows that add or remove report/label pairs,
 * and it lists stored records as XML or CSV. Regist reads the uploaded file into lists of strings
 * ordered by PutDataRow.Fields. It wraps each list in a PutDataRow, validates it, runs its insert
 * or delete in its own transaction, and builds the reply from every row's result. GetList chooses
 * one of four readers from the type and useAuth parameters; the auth variants filter rows through
 * AuthorityCheck using the UserId that GetList stores first. All SQL text comes from the queryXml
 * document loaded in the constructor, keyed by element names under baseQuery, and the constructor
 * also fills the static PutDataRow.FIELDS_COUNT that ReadDataFromXml and Valid rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.Web;

using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// API for ReportLabel (Register/Getting List)
    /// </summary>
    public class ReportLabelBiz : APIBiz
    {
        /// <summary>
        /// GetList sets this from the request's user before any auth-filtered query runs, and
        /// GetListXmluseAuth, GetListCsvuseAuth and AuthorityCheck bind it as user_id, so those
        /// methods need GetList to have run first.
        /// </summary>
        protected string UserId
        {
            get;
            set;
        }

        public ReportLabelBiz() : base()
        {
            // The query file path is the ClientSettings app setting joined directly to the file
            // name, so the setting must end with a path separator; for example a setting of
            // C:\conf\ gives C:\conf\ReportLabelBiz.xml.
            xmlFileName = "ReportLabelBiz.xml";
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + xmlFileName);

            // FIELDS_COUNT is static, so every instance writes the same value, 3, one per Fields
            // member; constructing the class is what guarantees it is set before ReadDataFromXml
            // or Valid uses it.
            PutDataRow.FIELDS_COUNT = Enum.GetValues(typeof(PutDataRow.Fields)).Length;
        }

        /// <summary>
        /// Turns each reportLabel child of the uploaded root into one list of strings in Fields
        /// order, so position i holds the element named by Fields value i, and it ignores other
        /// children. For example
        /// &lt;reportLabel&gt;&lt;action&gt;A&lt;/action&gt;&lt;labelId&gt;5&lt;/labelId&gt;&lt;/reportLabel&gt;
        /// yields ["A", "", "5"], because a missing element reads as empty. Each list built here
        /// therefore has exactly FIELDS_COUNT entries, so the column-count check in Valid never
        /// fails for XML input.
        /// </summary>
        protected List<List<string>> ReadDataFromXml(Stream inputStream)
        {
            XElement reportLabels = null;
            List<List<string>> result = new List<List<string>>();
            Func<XElement, string> getValue;

            try
            {
                reportLabels = XElement.Load(XmlReader.Create(inputStream));
            }
            catch (Exception ex)
            {
                // Malformed XML is logged and rethrown, and Regist has no catch around this call,
                // so the whole request fails before any row is written.
                Global.logger.Error("Open XML File Error.", ex);
                throw ex;
            }

            getValue = element =>
            {
                if (element == null)
                {
                    return string.Empty;
                }
                else
                {
                    return element.Value;
                }
            };

            try
            {
                foreach (XElement reportLabel in reportLabels.Elements("reportLabel"))
                {
                    List<string> reportLabelFields = new List<string>(PutDataRow.FIELDS_COUNT);

                    foreach (PutDataRow.Fields putDataRowFields in Enum.GetValues(typeof(PutDataRow.Fields)))
                    {
                        reportLabelFields.Add(getValue(reportLabel.Element(putDataRowFields.ToString())));
                    }

                    result.Add(reportLabelFields);
                }
            }
            catch (Exception ex)
            {
                Global.logger.Error("Read XML File Error.", ex);
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Rows are handled one at a time. Invalid rows are never written but are still reported,
        /// and each valid row gets its own transaction, so a database failure rolls back only that
        /// row, marks it recordErrorDb and leaves rows committed earlier in place.
        /// </summary>
        public XElement Regist
            (
            ConMasHttpContext httpContext
            )
        {
            int result = 0;
            this.httpContext = httpContext;

            // The type parameter must equal "xml" or "csv" exactly; string comparison here is
            // ordinal and case-sensitive, so "XML" is rejected, and a missing parameter is null
            // and fails as well.
            if (httpContext.Request.Params["type"] != FileType.xml.ToString()
                && httpContext.Request.Params["type"] != FileType.csv.ToString()
                )
            {
                return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            }

            if (httpContext.Request.Files.Count <= 0)
            {
                return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            }

            List<List<string>> reportLabelList;

            if (httpContext.Request.Params["type"] == FileType.xml.ToString())
            {
                // Only the first uploaded file is read; any further files in the request are
                // ignored.
                reportLabelList = ReadDataFromXml(httpContext.Request.Files[0].InputStream);
            }
            else
            {
                reportLabelList = ReadDataFromCsv(httpContext.Request.Files[0].InputStream, GetEncoding(), false);
            }

            List<ItemRow> itemRowList = new List<ItemRow>();

            // Only insert and delete are dispatched, which are the two DbAction values Valid
            // assigns to any row it accepts.
            Action<PutDataRow, DbCommand> action = (row, cmd) =>
            {
                switch (row.DbAction)
                {
                    case QueryType.insert:
                        row.Insert(cmd);
                        break;
                    case QueryType.delete:
                        row.Delete(cmd);
                        break;
                }
            };

            foreach (List<string> reportLabelFields in reportLabelList)
            {
                PutDataRow row = new PutDataRow(this);
                row.UploadedFields = reportLabelFields;

                if (row.Valid())
                {
                    // The transaction is held both in the inherited tran field and in the using
                    // variable, and the using disposes it after the commit or rollback.
                    using (var transaction = tran = ConnectionManager.GetConnection().BeginTransaction())
                    using (DbCommand cmd = DbFactory.CreateCommand())
                    {
                        try
                        {
                            cmd.Connection = tran.Connection;
                            cmd.Transaction = tran;

                            action(row, cmd);
                            tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            // The rollback undoes only this row's statement; the loop continues
                            // with the next row instead of stopping the upload.
                            tran.Rollback();
                            Global.logger.Error("Regist ReportLabel Rollback.", ex);
                            row.SetResult(ResultCode.recordErrorDb);
                        }
                    }
                }
                
                // The row is added whether or not it passed Valid, so GenerateResult receives one
                // entry per uploaded row, in upload order, each carrying its own result code.
                itemRowList.Add(row);
            }

            if (result != 0)
            {
                return CommonErrorGenerator.GenerateError(result);
            }
            else
                return GenerateResult(itemRowList);
        }

        /// <summary>
        /// DataSet.GetXml builds the reply here. Renaming the set to conmas and the first table to
        /// reportLabel yields
        /// &lt;conmas&gt;&lt;reportLabel&gt;…&lt;/reportLabel&gt;…&lt;/conmas&gt;, with one child
        /// element per column, named as the getXml query names its columns.
        /// </summary>
        protected XElement GetListXml()
        {
            XElement reportLabels = new XElement("conmas");

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();

                    cmd.CommandText = queryXml.Element("baseQuery").Element("getXml").Value;

                    using (DataSet ds = CommandUtility.GetDataSet(cmd))
                    {
                        ds.DataSetName = "conmas";
                        ds.Tables[0].TableName = "reportLabel";
                        reportLabels = XElement.Parse(ds.GetXml());
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error("Get XML Error.", ex);
                    throw ex;
                }
            }

            return reportLabels;
        }

        /// <summary>
        /// Unlike GetListXml, this builds each element by hand from eight fixed columns, which the
        /// getXmlAuth query must return under these names because the DataRow indexer throws for an
        /// unknown column. Each row costs one more query in AuthorityCheck and is kept only when
        /// that check returns true. A database NULL becomes an empty element, since
        /// DBNull.ToString() returns an empty string.
        /// </summary>
        protected XElement GetListXmluseAuth()
        {
            XElement reportLabels = new XElement("conmas");

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", UserId));

                    cmd.CommandText = queryXml.Element("baseQuery").Element("getXmlAuth").Value;
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (AuthorityCheck(dr["labelId"].ToString()))
                            {
                                XElement reportLabel = new XElement("reportLabel");
                                reportLabel.Add(new XElement("repTopId", dr["repTopId"].ToString()));
                                reportLabel.Add(new XElement("labelId", dr["labelId"].ToString()));
                                reportLabel.Add(new XElement("registTerm", dr["registTerm"].ToString()));
                                reportLabel.Add(new XElement("registUser", dr["registUser"].ToString()));
                                reportLabel.Add(new XElement("registTime", dr["registTime"].ToString()));
                                reportLabel.Add(new XElement("updateTerm", dr["updateTerm"].ToString()));
                                reportLabel.Add(new XElement("updateUser", dr["updateUser"].ToString()));
                                reportLabel.Add(new XElement("updateTime", dr["updateTime"].ToString()));
                                reportLabels.Add(reportLabel);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error("Get XML Error.", ex);
                    throw ex;
                }
            }

            return reportLabels;
        }

        /// <summary>
        /// Runs checkAncestor with the label id and UserId and returns true only when that query
        /// finds no rows; one or more rows make it false, which leaves the label out of the auth
        /// lists. It has no catch of its own, so a query error reaches the calling list method,
        /// which logs and rethrows it.
        /// </summary>
        private bool AuthorityCheck(string repLabelId)
        {
            bool result = true;

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = ConnectionManager.GetConnection();
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", repLabelId));
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", UserId));

                cmd.CommandText = queryXml.Element("baseQuery").Element("checkAncestor").Value;

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        result = false;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Treats each row's first column as one finished CSV line and joins the lines with
        /// Environment.NewLine, including after the last one. For example rows "A,1,2" and "A,1,3"
        /// give "A,1,2\r\nA,1,3\r\n" on Windows, and an empty result gives an empty string.
        /// </summary>
        protected string GetListCsv()
        {
            StringBuilder sb = new StringBuilder();

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();

                    cmd.CommandText = queryXml.Element("baseQuery").Element("getCsv").Value;

                    using (DataSet ds = CommandUtility.GetDataSet(cmd))
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                sb.AppendLine(dr[0].ToString());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error("Get CSV Error.", ex);
                    throw ex;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reads the labelId column for AuthorityCheck and the csv column for the line itself, so
        /// getCsvAuth must return both; a row that fails the check is dropped with no placeholder
        /// line.
        /// </summary>
        protected string GetListCsvuseAuth()
        {
            StringBuilder sb = new StringBuilder();

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", UserId));

                    cmd.CommandText = queryXml.Element("baseQuery").Element("getCsvAuth").Value;

                    using (DataSet ds = CommandUtility.GetDataSet(cmd))
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                if (AuthorityCheck(dr["labelId"].ToString()))
                                {
                                    sb.AppendLine(dr["csv"].ToString());
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error("Get CSV Error.", ex);
                    throw ex;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns an XElement for type xml, a string for type csv, or an error element from
        /// CommonErrorGenerator when a parameter is invalid.
        /// </summary>
        public Object GetList
            (
            ConMasHttpContext httpContext
            )
        {
            this.httpContext = httpContext;

            // Stored before the parameter checks so that the auth-filtered readers and
            // AuthorityCheck bind the caller's user id.
            UserId = httpContext.UserInfo.UserId;

            if (httpContext.Request.Params["type"] != FileType.xml.ToString()
                && httpContext.Request.Params["type"] != FileType.csv.ToString()
                )
            {
                return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            }

            // useAuth is optional: an absent or empty value is treated like "0", with no
            // filtering, and any value other than "0" or "1" is a request error.
            if (!string.IsNullOrEmpty(httpContext.Request.Params["useAuth"]))
            {
                if (httpContext.Request.Params["useAuth"] != "0" && httpContext.Request.Params["useAuth"] != "1")
                {
                    return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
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
                else //csv
                {
                    // For CSV the content type and encoding are set before returning, so the
                    // string goes out as plain text in the same encoding Regist uses to read CSV
                    // uploads.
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
            catch (Exception ex)
            {
                Global.logger.Error("Get ReportLabel Error.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// refrex data class
        /// </summary>
        protected class PutDataRow : ItemRow
        {
            /// <summary>
            /// Member order fixes both the element names ReadDataFromXml looks for and the column
            /// positions Valid indexes: action is 0, repTopId 1 and labelId 2.
            /// </summary>
            public enum Fields : int
            {
                action,
                repTopId,
                labelId
            }

            /// <summary>
            /// The ReportLabelBiz constructor sets this, and every row shares the value.
            /// </summary>
            public static int FIELDS_COUNT;

            /// <summary>
            /// Backing field of DefTopId, which holds the parsed repTopId column and is bound as
            /// rep_top_id.
            /// </summary>
            private int? _repTopId;

            public bool Exists
            {
                get;
                set;
            }

            public PutDataRow(ReportLabelBiz parent)
                : base(parent)
            {
                Exists = false;
            }

            public QueryType DbAction
            {
                get;
                set;
            }

            public int? DefTopId
            {
                get
                {
                    return _repTopId;
                }
                set
                {
                    _repTopId = value;
                }
            }

            public int LabelId
            {
                get;
                set;
            }

            /// <summary>
            /// Check input value.
            /// </summary>
            public override bool Valid()
            {
                // Validation stops at the first failed check, and a row that already carries an
                // error code is rejected without rechecking.
                if (ErrorCode != ResultCode.fieldOk) return false;

                // column number
                if (UploadedFields.Count != FIELDS_COUNT)
                {
                    SetResult(ResultCode.recordErrorFormat);
                    return false;
                }

                //action
                CheckAction(Fields.action.ToString(), UploadedFields[(int)Fields.action]);
                if (ErrorCode != ResultCode.fieldOk) return false;
                else
                {
                    // Only A and D are allowed here, and any other value records fieldErrorInput.
                    // A maps to insert and every other value to delete.
                    if (!UploadedFields[(int)Fields.action].Equals(Action.A.ToString())
                        && !UploadedFields[(int)Fields.action].Equals(Action.D.ToString())
                        )
                    {
                        SetResult(ResultCode.fieldErrorInput, Fields.action.ToString());
                    }

                    if (UploadedFields[(int)Fields.action].Equals(Action.A.ToString()))
                    {
                        DbAction = QueryType.insert;
                    }
                    else
                    {
                        DbAction = QueryType.delete;
                    }
                }

                //repTopId
                CheckInt(Fields.repTopId.ToString(), UploadedFields[(int)Fields.repTopId], true);
                if (ErrorCode != ResultCode.fieldOk) return false;
                else
                {
                    // int.Parse runs only after CheckInt has left ErrorCode at fieldOk, so the
                    // text is expected to hold a valid integer at this point.
                    DefTopId = int.Parse(UploadedFields[(int)Fields.repTopId]);
                }

                //labelId
                CheckInt(Fields.labelId.ToString(), UploadedFields[(int)Fields.labelId], true);
                if (ErrorCode != ResultCode.fieldOk) return false;
                else
                {
                    LabelId = int.Parse(UploadedFields[(int)Fields.labelId]);
                }

                // binder labels can be neither added nor deleted
                MstLabelRep labelRep = MstLabelRepManager.SelectByMstLabelId(parentBiz.ConnectionManager, LabelId, new string[] { MstLabelRepManager.FieldName.BinderRepId });
                // The lookup reads only the BinderRepId column for this label id. A label with no
                // MstLabelRep record passes, while one whose BinderRepId has a value is rejected
                // with fieldError on labelId. This query runs during validation, before Regist
                // opens the row's transaction.
                if (labelRep != null && labelRep.BinderRepId.HasValue)
                {
                    Global.logger.Error("binder label cannot neither add nor delete. labelId:" + LabelId.ToString());
                    SetResult(ResultCode.fieldError, Fields.labelId.ToString());
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Binds the two key values used by the insert; Regist calls Insert only for rows that
            /// passed Valid, so DefTopId and LabelId are both parsed by then.
            /// </summary>
            private void AddCommandParam(DbCommand command)
            {
                Action<string, object> SetParameter =
                    (param, value) => command.Parameters.Add(DbFactory.CreateParameter(param, value));

                SetParameter("rep_top_id", DefTopId);
                SetParameter("mst_label_id", LabelId);
            }

            /// <summary>
            /// Insert records.
            /// </summary>
            public void Insert(DbCommand command)
            {
                // Parameters are cleared first so the command holds exactly the key values plus
                // those AddCommandParamSystem adds when the insert query runs.
                command.Parameters.Clear();
                AddCommandParam(command);
                AddCommandParamSystem(command);

                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("insert").Value;

                command.ExecuteNonQuery();
            }

            /// <summary>
            /// Delete records.
            /// </summary>
            public void Delete(DbCommand command)
            {
                command.Parameters.Clear();
                // Delete binds rep_top_id and mst_label_id, so only the named label of the report
                // is removed.
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", DefTopId));
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", LabelId));

                // Unlike Insert, no AddCommandParamSystem values are bound, so the delete query
                // can use only rep_top_id and mst_label_id.
                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("delete").Value;

                command.ExecuteNonQuery();
            }
        }
    }
}

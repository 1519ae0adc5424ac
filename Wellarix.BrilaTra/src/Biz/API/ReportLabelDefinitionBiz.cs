/*
 * Handles the report-label-definition API: it uploads XML or CSV rows that add or remove
 * definition/label pairs, and it lists stored records as XML or CSV. Regist turns the upload into
 * string lists ordered by PutDataRow.Fields, validates each one as a PutDataRow, runs its insert
 * or delete in a separate transaction and reports every row's result. GetList returns the getXml
 * result as XML or the getCsv rows as text, with no per-user filtering. All SQL comes from the
 * queryXml document loaded in the constructor, which also sets the static PutDataRow.FIELDS_COUNT
 * used when reading and validating rows.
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
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// API for ReportLabelDefinition (Register/Getting List)
    /// </summary>
    public class ReportLabelDefinitionBiz : APIBiz
    {
        public ReportLabelDefinitionBiz() : base()
        {
            xmlFileName = "ReportLabelDefinitionBiz.xml";
            // The ClientSettings path is joined to the file name by plain concatenation, so the
            // setting needs a trailing path separator.
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + xmlFileName);

            // FIELDS_COUNT is static and comes to 3, one per Fields member; it must be set before
            // any upload is read or validated.
            PutDataRow.FIELDS_COUNT = Enum.GetValues(typeof(PutDataRow.Fields)).Length;
        }

        /// <summary>
        /// Reads only reportLabelDefinition children of the root, and each becomes [action,
        /// defTopId, labelId] with missing elements as empty strings; for example an element
        /// holding just &lt;action&gt;D&lt;/action&gt; gives ["D", "", ""].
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
                Global.logger.Error("Open XML File Error.", ex);
                // Malformed XML is logged and rethrown, which ends Regist before any row is
                // written.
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
                foreach (XElement reportLabel in reportLabels.Elements("reportLabelDefinition"))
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
        /// Each valid row is written in its own transaction, so one row's database error rolls back
        /// only that row and marks it recordErrorDb; invalid and failed rows still appear in the
        /// reply.
        /// </summary>
        public XElement Regist
            (
            ConMasHttpContext httpContext
            )
        {
            int result = 0;
            this.httpContext = httpContext;

            // The type must be exactly "xml" or "csv"; the comparison is case-sensitive and a
            // missing parameter fails.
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
                // Only the first uploaded file is read.
                reportLabelList = ReadDataFromXml(httpContext.Request.Files[0].InputStream);
            }
            else
            {
                reportLabelList = ReadDataFromCsv(httpContext.Request.Files[0].InputStream, GetEncoding(), false);
            }

            List<ItemRow> itemRowList = new List<ItemRow>();

            // Only insert and delete are dispatched here, matching the two DbAction values Valid
            // assigns.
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
                    // The transaction goes into the inherited tran field as well as the using
                    // variable, which disposes it once the row is committed or rolled back.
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
                            tran.Rollback();
                            Global.logger.Error("Regist ReportLabel Rollback.", ex);
                            row.SetResult(ResultCode.recordErrorDb);
                        }
                    }
                }

                // Every row is reported, valid or not, in upload order.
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
        /// Renaming the DataSet to conmas and its first table to reportLabelDefinition makes GetXml
        /// produce
        /// &lt;conmas&gt;&lt;reportLabelDefinition&gt;…&lt;/reportLabelDefinition&gt;…&lt;/conmas&gt;,
        /// with one child element per column returned by getXml.
        /// </summary>
        protected XElement GetListXml()
        {
            XElement reportLabelDefinitions = new XElement("conmas");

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
                        ds.Tables[0].TableName = "reportLabelDefinition";
                        reportLabelDefinitions = XElement.Parse(ds.GetXml());
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error("Get XML Error.", ex);
                    throw ex;
                }
            }

            return reportLabelDefinitions;
        }

        /// <summary>
        /// Each row's first column is one finished CSV line, and each line is followed by
        /// Environment.NewLine; an empty result gives an empty string.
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
        /// Uses the same type check as Regist but takes no useAuth parameter and reads no user id,
        /// so every caller gets the same list.
        /// </summary>
        public Object GetList
            (
            ConMasHttpContext httpContext
            )
        {
            this.httpContext = httpContext;
            if (httpContext.Request.Params["type"] != FileType.xml.ToString()
                && httpContext.Request.Params["type"] != FileType.csv.ToString()
                )
            {
                return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            }

            try
            {
                if (httpContext.Request.Params["type"] == FileType.xml.ToString())
                {
                    return GetListXml();
                }
                else //csv
                {
                    // For CSV the response is marked as plain text in the encoding GetEncoding
                    // returns before the string is returned.
                    httpContext.Response.ContentType = "text/plain";
                    httpContext.Response.ContentEncoding = GetEncoding();
                    return GetListCsv();
                }
            }
            catch (Exception ex)
            {
                Global.logger.Error("Get ReportLabelDefinition Error.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// refrex data class
        /// </summary>
        protected class PutDataRow : ItemRow
        {
            /// <summary>
            /// Member order sets the XML element names and the column positions: action is 0,
            /// defTopId 1 and labelId 2.
            /// </summary>
            public enum Fields : int
            {
                action,
                defTopId,
                labelId
            }

            public static int FIELDS_COUNT;

            /// <summary>
            /// Backing field of DefTopId, bound as def_top_id.
            /// </summary>
            private int? _defTopId;

            public bool Exists
            {
                get;
                set;
            }

            public PutDataRow(ReportLabelDefinitionBiz parent)
                : base(parent)
            {
                Exists = false;
            }

            /// <summary>
            /// Discriminate data exists.
            /// </summary>
            public void GetData(int defTopId)
            {
                // Sets Exists to whether the getData query returns at least one row for
                // def_top_id; the label id is not bound, and a query error is logged and rethrown.
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    try
                    {
                        cmd.Connection = parentBiz.ConnectionManager.GetConnection();
                        cmd.Parameters.Clear();

                        cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));

                        cmd.CommandText = parentBiz.queryXml.Element("baseQuery").Element("getData").Value;

                        using (DataSet ds = CommandUtility.GetDataSet(cmd))
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                Exists = true;
                            }
                            else
                            {
                                Exists = false;
                            } 
                        }
                    }
                    catch (Exception ex)
                    {
                        Global.logger.Error("Get Data Error.", ex);
                        throw ex;
                    }
                }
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
                    return _defTopId;
                }
                set
                {
                    _defTopId = value;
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
                // A row that already carries an error code is rejected at once, and each later
                // check returns at its first failure.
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
                    // Only A and D are accepted, and any other value records fieldErrorInput;
                    // DbAction is chosen at the end, after both ids have been parsed.
                    if (!UploadedFields[(int)Fields.action].Equals(Action.A.ToString())
                        && !UploadedFields[(int)Fields.action].Equals(Action.D.ToString())
                        )
                    {
                        SetResult(ResultCode.fieldErrorInput, Fields.action.ToString());
                    }
                }

                //defTopId
                CheckInt(Fields.defTopId.ToString(), UploadedFields[(int)Fields.defTopId], true);
                if (ErrorCode != ResultCode.fieldOk) return false;
                else
                {
                    // int.Parse runs only once CheckInt has left ErrorCode at fieldOk, so the text
                    // is expected to be an integer here.
                    DefTopId = int.Parse(UploadedFields[(int)Fields.defTopId]);
                }

                //labelId
                CheckInt(Fields.labelId.ToString(), UploadedFields[(int)Fields.labelId], true);
                if (ErrorCode != ResultCode.fieldOk) return false;
                else
                {
                    LabelId = int.Parse(UploadedFields[(int)Fields.labelId]);
                }

                // A maps to insert and any other value to delete. Because this runs last, a row
                // rejected earlier keeps DbAction unassigned, and Regist does not read it, since
                // invalid rows are skipped.
                if (UploadedFields[(int)Fields.action].Equals(Action.A.ToString()))
                {
                    DbAction = QueryType.insert;
                }
                else
                {
                    DbAction = QueryType.delete;
                }

                return true;
            }

            /// <summary>
            /// Binds the two key values shared by Insert and Update.
            /// </summary>
            private void AddCommandParam(DbCommand command)
            {
                Action<string, object> SetParameter =
                    (param, value) => command.Parameters.Add(DbFactory.CreateParameter(param, value));

                SetParameter("def_top_id", DefTopId);
                SetParameter("mst_label_id", LabelId);
            }

            /// <summary>
            /// Insert records.
            /// </summary>
            public void Insert(DbCommand command)
            {
                // Parameters are cleared first so only the key values and the
                // AddCommandParamSystem values reach the insert query.
                command.Parameters.Clear();
                AddCommandParam(command);
                AddCommandParamSystem(command);

                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("insert").Value;

                command.ExecuteNonQuery();
            }

            /// <summary>
            /// Update records.
            /// </summary>
            public void Update(DbCommand command)
            {
                // Clearing first keeps parameters left on the command by an earlier call out of
                // the update query, which gets the key values plus AddCommandParamUpdate's values.
                command.Parameters.Clear();
                AddCommandParam(command);
                AddCommandParamUpdate(command);

                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("update").Value;

                command.ExecuteNonQuery();
            }

            /// <summary>
            /// Delete records.
            /// </summary>
            public void Delete(DbCommand command)
            {
                command.Parameters.Clear();
                // Delete binds def_top_id and mst_label_id, so only the named label of the
                // definition is removed.
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", DefTopId));
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", LabelId));

                // No system or update values are bound here, unlike Insert and Update.
                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("delete").Value;

                command.ExecuteNonQuery();
            }
        }
    }
}

/*
 * Serves terminal records for an API request as either XML or CSV. GetList checks the "type"
 * request parameter and optionally parses a "deleted" filter into TerminalDeleted. It then hands
 * off to GetListXml or GetListCsv. Both helpers read that filter, splice an optional condition
 * into a query template from the XML file loaded by the constructor, and run the query. GetList
 * must therefore set TerminalDeleted before either helper runs.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;
using System.Configuration;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// API
    /// 端末のビジネスロジック
    /// </summary>
    public class TerminalBIz : APIBiz
    {
        /// <summary>
        /// Null means no filter on the deleted column; GetList sets it on each call and both list
        /// helpers read it.
        /// </summary>
        private int? TerminalDeleted { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public TerminalBIz()
        {
            xmlFileName = "TerminalBiz.xml";
            // The AppSettings value and the file name are joined with no separator added between
            // them.
            queryXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + xmlFileName);
        }

        /// <summary>
        /// XMLを取得する
        /// </summary>
        /// <returns>端末情報</returns>
        protected XElement GetListXml()
        {
            XElement xmlElement = new XElement("conmas");
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();
                    string deleted = string.Empty;
                    
                    // The template's {0} placeholder receives either an empty string or the extra
                    // condition; for example, deleted=1 yields " AND deleted = :deleted" bound to
                    // 1.
                    if (this.TerminalDeleted != null)
                    {
                        deleted += " AND deleted = :deleted";
                        cmd.Parameters.Add(DbFactory.CreateParameter("deleted", this.TerminalDeleted.Value));
                    }
                    cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("getXml").Value,deleted);
                    using (DataSet dataSet = CommandUtility.GetDataSet(cmd))
                    {
                        // These names make GetXml emit a "conmas" root with one "terminal" element
                        // per row, which is then parsed back into an XElement.
                        dataSet.DataSetName = "conmas";
                        dataSet.Tables[0].TableName = "terminal";
                        xmlElement = XElement.Parse(dataSet.GetXml());
                    }
                }
                catch (Exception e)
                {
                    Global.logger.Error("Get XML Error.", e);
                    throw e;
                }
            }
            return xmlElement;
        }

        /// <summary>
        /// CSVを取得する
        /// </summary>
        /// <returns>端末情報</returns>
        protected string GetListCsv()
        {
            StringBuilder sb = new StringBuilder();
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = ConnectionManager.GetConnection();
                    cmd.Parameters.Clear();
                    string deleted = string.Empty;

                    if (this.TerminalDeleted != null)
                    {
                        deleted += " AND deleted = :deleted";
                        cmd.Parameters.Add(DbFactory.CreateParameter("deleted", this.TerminalDeleted.Value));
                    }
                    cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("getCsv").Value,deleted);

                    using (DataSet dataSet = CommandUtility.GetDataSet(cmd))
                    {
                        // Only the first column of each row is written, one line per row; an empty
                        // result returns an empty string.
                        if (dataSet.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow row in dataSet.Tables[0].Rows)
                            {
                                sb.AppendLine(row[0].ToString());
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
            return sb.ToString();
        }
        
        /// <summary>
        /// 端末情報一式を取得する
        /// </summary>
        /// <param name="httpContext">http通信の際に必要となる情報</param>
        /// <returns>端末情報一式、もしくはエラー</returns>
        public new object GetList(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            
            int intDeleted;
            // Any type other than xml or csv, including a missing one, returns error 2 without
            // touching the database.
            if(httpContext.Request.Params["type"] != FileType.xml.ToString() && httpContext.Request.Params["type"] != FileType.csv.ToString()) {
                return CommonErrorGenerator.GenerateError(2);
            }
            // Reset on each call so a filter from an earlier call on this instance is not carried
            // over.
            this.TerminalDeleted = null;
            // A deleted value that is not an integer is ignored, so no filter is applied.
            if(httpContext.Request.Params["deleted"] != null && int.TryParse(httpContext.Request.Params["deleted"],out intDeleted)) this.TerminalDeleted = intDeleted;
            
            try
            {
                if(httpContext.Request.Params["type"] == FileType.xml.ToString()) {
                    return this.GetListXml();
                }
                else
                {
                    // Only the CSV branch sets the content type and encoding; the XML branch
                    // leaves the response headers as they are.
                    httpContext.Response.ContentType = "text/plain";
                    httpContext.Response.ContentEncoding = this.GetEncoding();
                    return this.GetListCsv();
                }
            }
            catch(Exception e)
            {
                Global.logger.Error("Get Terminal Error.", e);
                throw e;
            }
        }
    }
}

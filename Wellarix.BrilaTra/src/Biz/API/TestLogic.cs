/*
 * Exports every row of one database table to an XML file. The query result has its columns
 * filtered down to a fixed set and renamed. A leading "action" column set to "A" is added to each
 * row, and the data set is written to a file named after the row element. Any failure along the
 * way is logged and not rethrown.
 */
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz.API {
    class TestLogic : APIBiz {

        public TestLogic(ConMasHttpContext httpContext) {
            this.httpContext = httpContext;
        }

        public XElement Regist( ConMasPage httpContext ) {
            return null;
        }

        public XElement GetList( ConMasPage httpContext ) {
            return XElement.Parse(null);
        }

        public void GetTestXmlData(DbConnection conn) {
            DataSet ds = new DataSet();
            string save_path = @"c:\" ;
            string targetTable = "def_label";
            string tagName = "DefinitionLabel";
            // Keys are source column names and values are the names used in the XML; any column
            // that isn't a key is dropped.
            Dictionary<string, string> targetColumns = new Dictionary<string, string>();
            targetColumns.Add("def_top_id", "defTopId");
            targetColumns.Add("mst_label_id", "labelId");
            using (DbCommand sql = DbFactory.CreateCommand())
            {
                try
                {
                    sql.Connection = conn;
                    sql.Parameters.Clear();
                    sql.CommandText = "select * from " + targetTable;
                    using (DataSet dataSet = CommandUtility.GetDataSet(sql))
                    {
                        // The DataSetName becomes the XML root element and the TableName becomes
                        // each row's element, giving
                        // <conmas><DefinitionLabel>...</DefinitionLabel></conmas>.
                        dataSet.DataSetName = "conmas";
                        dataSet.Tables[0].TableName = tagName;
                        // Walking from the last column to the first keeps Remove from shifting the
                        // columns still to visit; with 5 columns, i goes 5 to 1 and the index goes
                        // 4 to 0.
                        for (int i =  dataSet.Tables[0].Columns.Count;0<i;i--)
                        {
                            DataColumn col = dataSet.Tables[0].Columns[i - 1];
                            if (targetColumns.ContainsKey(col.ColumnName)) {
                                col.ColumnName = targetColumns[col.ColumnName];
                                continue;
                            }
                            dataSet.Tables[0].Columns.Remove(col);
                        }
                        // Adding "action" after the filter loop keeps it from being removed, and
                        // SetOrdinal(0) makes it the first child of each row element.
                        dataSet.Tables[0].Columns.Add("action");
                        dataSet.Tables[0].Columns["action"].SetOrdinal(0);
                        foreach (DataRow dr in dataSet.Tables[0].Rows)
                        {
                            foreach (DataColumn col in dataSet.Tables[0].Columns)
                            {
                                if (col.ColumnName == "action")
                                {
                                    dr[col] = "A";
                                    break;
                                }
                            }
                        }
                        // The file name comes to c:\DefinitionLabel.xml.
                        dataSet.WriteXml(save_path + dataSet.Tables[0].TableName + ".xml");
                    }
                }
                catch (Exception e)
                {
                    // Query or write failures are only logged, so the caller sees no exception and
                    // no file may be written.
                    Global.logger.Error("Get Get Test Data Error.", e);
                }
            }
        }
    }
}

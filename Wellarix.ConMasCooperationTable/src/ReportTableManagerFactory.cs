/*
 * Chooses which report table manager to build for a stored report. CreateManager asks
 * GetReportTableType, which loads the report's XML from the database and classifies it. It then
 * returns a ReportTableManagerPin or ReportTableManagerTable with a fresh ReportTableConfig. It
 * returns null when the type text is rejected or the report is neither kind. All calls share one
 * static ConnectionManager, which is opened only when it is not already open.
 */
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using System.Configuration;
using System.Data.Common;

namespace Wellarix.ConMasCooperationTable
{
    public class ReportTableManagerFactory
    {
        private enum ReportTableType
        {
            Pin ,
            Table
        }

        private static ConnectionManager connectionManager = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString);
        public static ReportTableManager CreateManager(string type , int topId)
        {
            ReportTableManager manager = null;
            var reportTableType = GetReportTableType(type , topId);
            if (reportTableType != null)
            {
                switch(reportTableType)
                {
                    case ReportTableType.Pin:
                        manager = new ReportTableManagerPin(new ReportTableConfig());
                        break;
                    case ReportTableType.Table:
                        manager = new ReportTableManagerTable(new ReportTableConfig());
                        break;
                }
            }
            return manager;
        }

        /// <summary>
        /// 帳票のタイプを取得する
        /// </summary>
        /// <param name="type">rep/poi/sch</param>
        /// <param name="topId">帳票ID</param>
        /// <returns>帳票のタイプ</returns>
        private static ReportTableType? GetReportTableType(string type , int topId)
        {
            ReportTableType? result = null;
            // Only letters, digits and '_' are accepted, because type becomes part of the table
            // and parameter names in the query; anything else returns null without touching the
            // database.
            if (string.IsNullOrEmpty(type) || !type.All(c => char.IsLetterOrDigit(c) || c == '_'))
            {
                return result;
            }
            using (DbCommand command = DbFactory.CreateCommand())
            {
                if (connectionManager.GetConnection().State != System.Data.ConnectionState.Open) connectionManager.GetConnection().Open();
                command.Connection = connectionManager.GetConnection();
                // For type "rep" the query reads xml_data FROM rep_top WHERE rep_top_id =
                // :rep_top_id, with topId bound to that parameter.
                command.CommandText = command.CommandText = $"SELECT xml_data FROM {type}_top WHERE {type}_top_id = :{type}_top_id";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter($"{type}_top_id", topId));
                using (var dataSet = CommandUtility.GetDataSet(command))
                {
                    // Only the first row of the result is read; an empty result makes Rows[0]
                    // throw.
                    var xConMas = XElement.Parse(dataSet.Tables[0].Rows[0]["xml_data"].ToString());
                    // The pin check runs first, so a report that has DrawingImage clusters and
                    // also tables is classed as Pin.
                    if (ReportTableUtility.IsPinReport(xConMas))
                    {
                        result = ReportTableType.Pin;
                    }
                    else if (ReportTableUtility.IsTableReport(xConMas))
                    {
                        result = ReportTableType.Table;
                    }
                }
            }
            return result;
        }
    }
}

/*
 * Builds the report table directory as the "reporttable" subfolder of the ClientSettings app
 * setting.
 */
using System.Configuration;
using System.IO;

namespace Wellarix.ConMasCooperationTable
{
    public class ReportTableConfig
    {
        public string ReportTableDirectoryPath { get; set; }

        public ReportTableConfig()
        {
            ReportTableDirectoryPath = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "reporttable");
        }
    }
}

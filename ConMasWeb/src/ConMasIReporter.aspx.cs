using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using System.Configuration;

namespace ConMasWeb.Rests
{
    public class ConMasIReporter : System.Web.UI.Page
    {
        /// <summary>
        /// This path is not used here; the mapping is read from the ClientSettings directory
        /// instead.
        /// </summary>
        private const string XML_PATH_FILE = "ConMasIReporter/CommandMapping.xml";

        private static object lockObject = new object();
        private static Dictionary<string, string> _commandMappings = null;

        /// <summary>
        /// コマンドマッピングを読み込み直す場合に使用する
        /// </summary>
        private void UpdateCommandMappings()
        {
            lock (ConMasIReporter.lockObject)
            {
                // The dictionary is assigned before it is filled, so a reader outside the lock can
                // see a partly built map. If the file is missing, the map stays empty and every
                // command is unknown.
                _commandMappings = new Dictionary<string, string>();
                string filePath = ConfigurationManager.AppSettings["ClientSettings"] + @"CommandMapping.xml";
                if (System.IO.File.Exists(filePath))
                {
                    XElement element = XElement.Load(filePath);
                    var entries = from p in element.Elements("Command") select p;
                    foreach (var entry in entries)
                    {
                        // A duplicate name attribute makes Add throw, and a Command element
                        // without a name causes a null reference; either way the map is left
                        // partly filled.
                        _commandMappings.Add(entry.Attribute("name").Value, entry.Value);
                    }
                }
            }
        }

        /// <summary>
        /// コマンドマッピング
        /// </summary>
        private Dictionary<string, string> CommandMappings
        {
            get
            {
                // Loads the mapping on first access only, so later edits to the file are not
                // picked up until UpdateCommandMappings runs.
                if (_commandMappings == null)
                {
                    UpdateCommandMappings();
                }

                return ConMasIReporter._commandMappings;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            string command = this.Request.Params["command"];

            if (string.IsNullOrEmpty(command))
            {
                // With endResponse true, Redirect ends the request by throwing
                // ThreadAbortException, so the return is never reached.
                Response.Redirect(@"./Error.htm", true);
                return;
            }

            if (!this.CommandMappings.ContainsKey(command))
            {
                // An unknown command returns error code 1 as XML instead of a redirect.
                var errXml = CommonErrorGenerator.GenerateError(1);
                Response.Write(errXml.ToString());
            }
            else
            {
                string targetFile = this.CommandMappings[command];
                // Transfer runs the mapped page inside the same request, keeping the original
                // query and form values available to it.
                Server.Transfer(targetFile);
            }
        }
    }
}

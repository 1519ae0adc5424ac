/*
 * Takes a log upload or an error report from a client terminal and answers with a conmas XML
 * element, written in the finally block on every path, including the early return. When the
 * request carries a file, the first file is appended to a per-terminal, per-day log under a folder
 * derived from the ClientSettings app setting. That happens only if the request's intervalLog flag
 * or the IPAD_SETTING/LOG_OUTPUT_MODE master value is "1". With no file, CheckTerminal looks the
 * terminal up in mst_terminal, and only an approved terminal gets its request parameters written
 * to the error log.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Util;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System.Configuration;
using System.Threading;
using System.Runtime.CompilerServices;

namespace ConMasWeb.Rests
{
    public class PutLog : ConMasPage
    {
        /// <summary>
        /// Static, so every request in the app domain shares this one lock; it serializes appends
        /// so two uploads for the same day's file do not interleave.
        /// </summary>
        private static readonly object LogFileLock = new object();

        public PutLog()
        {
            // Set in the constructor so the flag already holds this value when base.Page_Load
            // runs.
            AuthenticAct = false;
        }

        protected override void Page_Load(System.Object sender, System.EventArgs e)
        {
            // Stays 0; it is only used on the approved-terminal path to build the response.
            int errCode = 0;

            // Default response is an empty conmas element, which is what is written when no branch
            // replaces it: file uploads, unapproved terminals and thread aborts.
            XElement Result = new XElement("conmas");
            string operation = string.Empty;
            string time = string.Empty;
            string clientInfo = string.Empty;
            string topId = string.Empty;
            string repTopId = string.Empty;
            string sheetNo = string.Empty;
            string clusterId = string.Empty;
            string client = string.Empty;
            string terminalId = string.Empty;
            string intervalLog = string.Empty;

            try
            {
                base.Page_Load(sender, e);
                
                operation = this.Request.Params["operation"];

                time = this.Request.Params["time"];
                clientInfo = this.Request.Params["clientInfo"];
                topId = this.Request.Params["topId"];
                repTopId = this.Request.Params["repTopId"];
                sheetNo = this.Request.Params["sheetNo"];
                clusterId = this.Request.Params["clusterId"];
                client = this.Request.Params["client"];
                terminalId = this.Request.Params["terminalId"];

                intervalLog = this.Request.Params["intervalLog"];

                // A file in the request marks a log upload; any request without one is handled as
                // a client error report.
                if (Request.Files.Count > 0)
                {


                    bool iPadIntervalLogOutput = false;
                    if (intervalLog == "1") iPadIntervalLogOutput = true;

                    //マスタからログ出力設定を取得する
                    ConMasUtility utility = new ConMasUtility(this.connectionManager);
                    string intervalLogMode = utility.GetMstCommonValue("IPAD_SETTING", "LOG_OUTPUT_MODE", string.Empty);

                    // Either source can switch output on. For example, intervalLog "0" with
                    // LOG_OUTPUT_MODE "1" still writes, and when neither is "1" the uploaded file
                    // is neither read nor saved.
                    if (!String.IsNullOrEmpty(intervalLogMode) && intervalLogMode == "1") iPadIntervalLogOutput = true;



                    if (iPadIntervalLogOutput)
                    {

                        // Only the first uploaded file is used, and its whole content is decoded
                        // as UTF-8 into one string.
                        Stream LogFile = Request.Files[0].InputStream;
                        StreamReader LogRaw = new StreamReader(LogFile, System.Text.Encoding.UTF8);
                        String LogContents = LogRaw.ReadToEnd();
                        //出力先パス生成
                        String LogPath = ConfigurationManager.AppSettings["ClientSettings"];
                        // Drops the last four characters of the setting and appends the log
                        // folder, so a value of D:\cfg\abcd becomes D:\cfg\logs\operationLogs\. A
                        // missing setting or one shorter than four characters throws, and that
                        // ends in the -1 error response.
                        LogPath = LogPath.Remove(LogPath.Length - 4) + "logs\\operationLogs\\";
                        string Session = this.Session.Contents.SessionID;
                        //プログラム端末ID取得
                        string physicalId = Context.Session["physicalId"].ToString();
                        long timeStart = long.Parse(DateTime.Now.ToString("yyyyMMdd"));
                        // The name is the physical ID plus today's date as an eight-digit yyyyMMdd
                        // number, so each terminal gets one file per day and later uploads that
                        // day append to it.
                        string LogName = physicalId + "." + timeStart + ".log";
                        //パスが存在するかどうか。無ければ作成する
                        if (!Directory.Exists(LogPath))
                        {
                            // CreateDirectory also creates any missing parent folders.
                            Directory.CreateDirectory(LogPath);
                        }

                        // FileMode.Append creates the file if it is absent and writes at its end;
                        // the lock covers opening, writing and closing.
                        lock (LogFileLock)
                        using (FileStream fileStream = new FileStream(Path.Combine(LogPath, LogName), FileMode.Append, FileAccess.Write))
                        {
                            StreamWriter writer = new StreamWriter(fileStream);
                            // WriteLine adds a line break after the uploaded text, keeping
                            // consecutive uploads apart in the file.
                            writer.WriteLine(LogContents);
                            writer.Close();
                            fileStream.Close();
                        }
                    }

                }
                else
                {

                    // Unapproved or unknown terminals stop here, and finally still writes the
                    // empty conmas element.
                    if (CheckTerminal(client, terminalId)) //承認済みのターミナルID以外は処理を進めない。
                    {
                        Result = CommonErrorGenerator.GenerateError(errCode);
                    }
                    else
                    {
                        return;
                    }

                    //iPadからのリクエストにFileが含まれない場合
                    string message = string.Empty;

                    // Builds one line of name=value pairs from the request parameters; a missing
                    // parameter concatenates as an empty value.
                    message = "iOS File Handle Error. ";
                    message += "operation=" + operation + " ";
                    message += "time=" + time + " ";
                    message += "clientInfo=" + clientInfo + " ";
                    message += "topId=" + topId + " ";
                    message += "repTopId=" + repTopId + " ";
                    message += "sheetNo=" + sheetNo + " ";
                    message += "clusterId=" + clusterId + " ";
                    message += "client=" + client + " ";
                    message += "terminalId=" + terminalId + " ";

                    Global.logger.Error(message);             
                }
            }
            catch (ThreadAbortException ex)
            {
                //Endしたりすると出るらしい。
                Global.logger.Debug(this.Request.UserHostName, ex);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing setting, a missing session value or an I/O
                // error, replaces Result with code -1 and the exception message.
                Result = CommonErrorGenerator.GenerateError(-1, ex.Message);
            }
            finally
            {
                // Also runs after a ThreadAbortException, which the runtime raises again once its
                // catch block ends.
                this.Response.Write(Result.ToString());
            }
        }

        /// <summary>
        /// Returns true only when a non-deleted mst_terminal row matches both the terminal type
        /// (client) and the physical ID (terminalId) and its approver is non-empty. A DBNull
        /// approver converts to an empty string and gives false, and with several matches only the
        /// first row counts.
        /// </summary>
        private bool CheckTerminal(string client, string terminalId)
        {
            bool returnValue = false;

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = connectionManager.GetConnection();

                // The :term_type and :physical_id placeholders are bound by name to the parameters
                // added below.
                cmd.CommandText = "SELECT  term_id, approver FROM mst_terminal WHERE term_type = :term_type AND physical_id = :physical_id AND deleted = 0";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("term_type", client));
                cmd.Parameters.Add(DbFactory.CreateParameter("physical_id", terminalId));
                using (DataTable table = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (table.Rows.Count > 0)
                    {
                        if (string.IsNullOrEmpty(table.Rows[0]["approver"].ToString()))
                        {
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                    else
                    {
                        returnValue = false; 
                    }
                }
            }

            return returnValue;
        }
    }
}

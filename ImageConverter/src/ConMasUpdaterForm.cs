/*
 * Moves settings and documents from an installation folder into a PostgreSQL database, and checks
 * which settings rows already exist there. ActiveateLicense, GetVersionXml, SetMail,
 * SetReportTable and SetLibraryFile each pick the same root folder. With an empty _userName they
 * use the trimmed install-folder text box. Otherwise they format the "cloudPath" app setting with
 * the user name. The database methods each open their own connection from _connectionString and
 * close it before returning, so they share no open connection or transaction. convert_Click runs
 * ConvertData and shows any exception it throws in a message box.
 */
using System;
using System.IO;
using Devart.Data.PostgreSql;
using System.Data;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Configuration;
using Wellarix.Standard.Util;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace ImageConverter
{
  public partial class ConMasUpdater : System.Windows.Forms.Form
  {
    /// <summary>
    /// Builds the path to License.xml under the chosen root and hands it to LicenseManager. A false
    /// result becomes an exception whose message carries the manager's ErrorCDValidLicense. Any
    /// caller that does not catch it stops at this point.
    /// </summary>
    private void ActiveateLicense()
    {
      string filePath = string.Empty;
      if (string.IsNullOrEmpty(_userName))
      {
        filePath = this.installFolderText.Text.Trim();
      }
      else
      {
        filePath = string.Format(ConfigurationManager.AppSettings["cloudPath"], _userName);
      }

      string licensePath = Path.Combine(filePath, "SettingFiles", "xml", "License.xml");
      var manager = new LicenseManager(licensePath);
      if (!manager.ActivateLicenseFor8_1_24070(licensePath))
      {
        throw new Exception(string.Format("License Error:{0}", manager.ErrorCDValidLicense));
      }
    }

    /// <summary>
    /// Returns the text content of Version.xml under the chosen root. The file must exist and parse
    /// as XML, or XElement.Load throws.
    /// </summary>
    private string GetVersionXml()
    {
      string retStr = string.Empty;
      string filePath = string.Empty;

      if (string.IsNullOrEmpty(_userName))
      {
        filePath = this.installFolderText.Text.Trim();
      }
      else
      {
        filePath = string.Format(ConfigurationManager.AppSettings["cloudPath"], _userName);
      }

      // The path is built by plain string concatenation, not Path.Combine. The "\SettingFiles..."
      // part is appended to whatever the trimmed root text is.
      var ele = XElement.Load(filePath.Trim() + "\\SettingFiles\\xml\\Version.xml");

      // XElement.Value joins the text of the element and all its descendants. For
      // <Version>8.1</Version> it returns "8.1".
      return ele.Value;
    }

    /// <summary>
    /// Starts from installDir\SettingFiles\xml\Library as the library folder. A non-empty
    /// LIBRARY/BASE_FOLDER value in mst_common replaces that default. If the resulting folder
    /// exists, it is walked with GetDirectorySize. If it does not exist, the method returns without
    /// touching the file system.
    /// </summary>
    private void CheckDocumentSize(string installDir)
    {
      string filePath = Path.Combine(installDir, @"SettingFiles\xml\Library");

      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;
            // The timeout is in seconds, so a slow query can run for up to 3660 seconds before the
            // provider gives up.
            cmd.CommandTimeout = 3660;

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            cmd.CommandText =
              @"SELECT com_value FROM mst_common WHERE com_key = 'LIBRARY' AND com_name = 'BASE_FOLDER'";

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);

              // With no matching row, or a null or empty com_value, the default folder stays in
              // effect. A DBNull value turns into an empty string through ToString.
              if (dt.Rows.Count > 0 && !string.IsNullOrEmpty(dt.Rows[0][0].ToString()))
              {
                filePath = dt.Rows[0][0].ToString();
              }
            }
          }
        }
      }

      if (!Directory.Exists(filePath))
      {
        return;
      }
      GetDirectorySize(new DirectoryInfo(filePath));
    }
    /// <summary>
    /// Adds up file lengths in bytes, then recurses into each subfolder. A folder with files of 100
    /// and 50 bytes and one subfolder holding a 25-byte file gives 175. An empty folder gives 0.
    /// Recursion depth follows folder nesting. An access error on any file or folder propagates to
    /// the caller.
    /// </summary>
    public static long GetDirectorySize(DirectoryInfo dirInfo)
    {
      long size = 0;

      //// ファイル情報を取得
      foreach (FileInfo fi in dirInfo.GetFiles())
      {
        // FileInfo.Length is the file size in bytes. The running total is a long, so large trees
        // do not overflow an int.
        size += fi.Length; //// ファイルのサイズを加算
      }

      //// 子ディレクトリを探索して再帰的に合計サイズを取得
      foreach (DirectoryInfo di in dirInfo.GetDirectories())
      {
        size += GetDirectorySize(di); //// 子ディレクトリのサイズを加算
      }

      return size;
    }

    /// <summary>
    /// Copies a fixed set of twelve mail XML files from SettingFiles\xml into mst_mail, one row per
    /// file. Each file gets its own transaction, so rows inserted before a failure stay committed.
    /// </summary>
    private void SetMail()
    {
      string filePath = string.Empty;

      if (string.IsNullOrEmpty(_userName))
      {
        filePath = this.installFolderText.Text.Trim();
      }
      else
      {
        filePath = string.Format(ConfigurationManager.AppSettings["cloudPath"], _userName);
      }

      // The paths are built before the folder check, so an empty or wrong root only fails at the
      // Directory.Exists test below.
      var filelist = new List<string>()
                    {
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\Mail.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailApply.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailApprove.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailChange.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailComplete.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailDefApply.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailDefApprove.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailDefRemand.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailEdit.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailRemand.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailTerminal.xml"),
                        System.IO.Path.Combine(filePath,@"SettingFiles\xml\MailTerminalApprove.xml")
                    };

      // Only the root folder is checked. A single missing mail file instead makes XElement.Load
      // throw. The general catch then rolls back and rethrows, and the remaining files are not
      // processed.
      if (!Directory.Exists(filePath))
      {
        throw new Exception("No install directory error.");
      }
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
        {
          cmd.Connection = con;
          cmd.CommandType = System.Data.CommandType.Text;
          cmd.CommandTimeout = 3660;

          // BeginTransaction is opened on the connection for each file, and Commit or Rollback
          // ends it before the next iteration starts.
          foreach (var file in filelist)
          {
            con.BeginTransaction();
            try
            {
              cmd.CommandText =
@"INSERT INTO mst_mail (
 mail_file_name ,xml_data
) VALUES (
 :mail_file_name ,:xml_data
)";

              // The command object is reused across iterations. Clearing the parameters stops
              // names from the previous file being added twice.
              cmd.Parameters.Clear();
              FileInfo fileInfo = new FileInfo(file);
              // Loading through XElement and storing ToString() saves the XML re-serialised rather
              // than byte-for-byte. The stored text is indented and has no XML declaration.
              XElement element = XElement.Load(file);

              // Only the file name is stored, for example "MailApply.xml", not the folder it came
              // from.
              cmd.Parameters.Add("mail_file_name", fileInfo.Name);
              cmd.Parameters.Add("xml_data", element.ToString());

              cmd.ExecuteNonQuery();

              con.Commit();
            }
            catch (PgSqlException ex)
            {
              con.Rollback();

              // These are PostgreSQL SQLSTATE codes, among them 23505 for a unique-key violation.
              // When one of these is raised, the insert is rolled back and the loop moves on. A
              // rerun therefore leaves rows that already exist unchanged. Any other database error
              // is rethrown and ends the loop.
              if (!string.Equals(ex.ErrorCode, "42701")
              && !string.Equals(ex.ErrorCode, "42P07")
              && !string.Equals(ex.ErrorCode, "42704")
              && !string.Equals(ex.ErrorCode, "23505")
              && !string.Equals(ex.ErrorCode, "42710")
              )
              {
                throw ex;
              }
            }
            catch (Exception ex)
            {
              con.Rollback();
              throw ex;
            }
          }
        }
      }
    }

    /// <summary>
    /// Stores every file in SettingFiles\xml\reporttable as a row of mst_report_table. It uses the
    /// same per-file transaction and error-code filtering as SetMail. A missing reporttable folder
    /// makes the method return quietly, whereas SetMail throws when its root folder is missing.
    /// </summary>
    private void SetReportTable()
    {
      string filePath = string.Empty;

      if (string.IsNullOrEmpty(_userName))
      {
        filePath = this.installFolderText.Text.Trim();
      }
      else
      {
        filePath = string.Format(ConfigurationManager.AppSettings["cloudPath"], _userName);
      }
      var reportPath = System.IO.Path.Combine(filePath, @"SettingFiles\xml\reporttable");
      if (!Directory.Exists(reportPath))
      {
        return;
      }

      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
        {
          cmd.Connection = con;
          cmd.CommandType = System.Data.CommandType.Text;
          cmd.CommandTimeout = 3660;

          // Directory.GetFiles lists only the top level of the folder. Every file found must parse
          // as XML, whatever its extension, or the loop stops at that file.
          foreach (var file in Directory.GetFiles(reportPath))
          {
            con.BeginTransaction();
            try
            {
              cmd.CommandText =
@"INSERT INTO mst_report_table (
 report_file_name ,xml_data
) VALUES (
 :report_file_name ,:xml_data
)";

              cmd.Parameters.Clear();
              FileInfo fileInfo = new FileInfo(file);
              XElement element = XElement.Load(file);

              cmd.Parameters.Add("report_file_name", fileInfo.Name);
              cmd.Parameters.Add("xml_data", element.ToString());

              cmd.ExecuteNonQuery();

              con.Commit();
            }
            catch (PgSqlException ex)
            {
              con.Rollback();

              if (!string.Equals(ex.ErrorCode, "42701")
              && !string.Equals(ex.ErrorCode, "42P07")
              && !string.Equals(ex.ErrorCode, "42704")
              && !string.Equals(ex.ErrorCode, "23505")
              && !string.Equals(ex.ErrorCode, "42710")
              )
              {
                throw ex;
              }
            }
            catch (Exception ex)
            {
              con.Rollback();
              throw ex;
            }
          }
        }
      }
    }

    /// <summary>
    /// Works in two passes with two separate connections. The first reads the LIBRARY/BASE_FOLDER
    /// override from mst_common, falling back to SettingFiles\xml\Library. The second writes each
    /// numerically named file in that folder into the document_file column of the matching document
    /// row.
    /// </summary>
    private void SetLibraryFile()
    {
      string filePath = string.Empty;

      if (string.IsNullOrEmpty(_userName))
      {
        filePath = this.installFolderText.Text.Trim();
      }
      else
      {
        filePath = string.Format(ConfigurationManager.AppSettings["cloudPath"], _userName);
      }
      string libraryPath = System.IO.Path.Combine(filePath, @"SettingFiles\xml\Library");

      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandTimeout = 3660;

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            cmd.CommandText =
              @"SELECT com_value FROM mst_common WHERE com_key = 'LIBRARY' AND com_name = 'BASE_FOLDER'";

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);

              // As in CheckDocumentSize, an empty or absent com_value keeps the default library
              // path.
              if (dt.Rows.Count > 0 && !string.IsNullOrEmpty(dt.Rows[0][0].ToString()))
              {
                libraryPath = dt.Rows[0][0].ToString();
              }
            }
          }
        }
      }

      // When neither the configured folder nor the default exists, nothing is uploaded and no
      // error is raised.
      if (!Directory.Exists(libraryPath))
      {
        return;
      }

      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
        {
          cmd.Connection = con;
          cmd.CommandType = System.Data.CommandType.Text;
          cmd.CommandTimeout = 3660;

          var dataAry = new StringBuilder();

          int fileNo = 0;
          foreach (var file in Directory.GetFiles(libraryPath))
          {
            // FileInfo.Name includes the extension, so only names made of an integer pass. A file
            // named "120" is used as document id 120, while "120.pdf" fails the parse and is
            // skipped.
            if (!int.TryParse(new FileInfo(file).Name, out fileNo))
            {
              continue;
            }

            // The StringBuilder is reused for both the SELECT and the UPDATE text, so it is
            // cleared before each build. The query tags each hit with the name of the table it
            // came from. All three branches share the single :document_id parameter.
            dataAry.Clear();
            dataAry.Append(" SELECT");
            dataAry.Append("  'mst_common_document' AS document_tabel_type");
            dataAry.Append(" , document_id");
            dataAry.Append(" FROM mst_common_document");
            dataAry.Append(" WHERE document_id = :document_id");
            dataAry.Append(" UNION ALL");
            dataAry.Append(" SELECT");
            dataAry.Append("  'mst_report_document' AS document_tabel_type");
            dataAry.Append(" , document_id");
            dataAry.Append(" FROM mst_report_document");
            dataAry.Append(" WHERE document_id = :document_id");
            dataAry.Append(" UNION ALL");
            dataAry.Append(" SELECT");
            dataAry.Append("  'mst_image_document' AS document_tabel_type");
            dataAry.Append(" , document_id");
            dataAry.Append(" FROM mst_image_document");
            dataAry.Append(" WHERE document_id = :document_id");

            cmd.CommandText = dataAry.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.Add("document_id", fileNo);

            using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
            {
              using (var dt = new DataTable())
              {
                sqlda.SelectCommand = cmd;
                sqlda.Fill(dt);

                // An id found in none of the three tables is skipped silently. When rows are
                // returned, only the table name in the first row is used.
                if (dt.Rows.Count > 0)
                {
                  dataAry.Clear();
                  dataAry.Append("UPDATE {0} SET");
                  dataAry.Append("  document_file = :document_file");
                  dataAry.Append(" WHERE document_id = :document_id");

                  // A table name cannot be a bind parameter, so it is formatted into the SQL text.
                  // The value always comes from one of the three string literals in the SELECT
                  // above. For example, it can yield "UPDATE mst_image_document SET document_file
                  // = :document_file WHERE document_id = :document_id".
                  cmd.CommandText = string
                                      .Format(dataAry.ToString(),
                                               dt.Rows[0]["document_tabel_type"]
                                                 .ToString().Trim()
                                      );

                  // The SELECT's parameters are still attached to the shared command, so they are
                  // cleared and document_id is added again for the UPDATE.
                  cmd.Parameters.Clear();
                  cmd.Parameters.Add("document_id", fileNo);

                  using (var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                  {
                    // The whole file is read into memory in one buffer sized to its length. The
                    // byte array is then bound as the document_file value.
                    byte[] binary = new byte[fileStream.Length];
                    fileStream.Read(binary, 0, binary.Length);
                    fileStream.Close();

                    cmd.Parameters.Add("document_file", binary);
                  }

                  // No transaction wraps these updates. Each one takes effect as it runs, so a
                  // failure partway leaves the earlier files already written.
                  cmd.ExecuteNonQuery();

                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Catches every exception from ConvertData and shows ex.ToString(), which includes the
    /// exception type and stack trace. The form stays open after the message box.
    /// </summary>
    private void convert_Click(object sender, EventArgs e)
    {
      try
      {
        ConvertData();
      }
      catch (Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(ex.ToString());
      }
    }

    /// <summary>
    /// UseShellExecute must be true for the "runas" verb to take effect. On Windows that verb asks
    /// to start the program with elevated rights. The method returns true once the started program
    /// has exited, whatever exit code it returned.
    /// </summary>
    public bool RunProcess(string fileName, string arguments)
    {

      ProcessStartInfo processStartInfo = new ProcessStartInfo();

      processStartInfo.FileName = fileName;
      processStartInfo.UseShellExecute = true;
      processStartInfo.Verb = "runas";
      processStartInfo.Arguments = arguments;

      try
      {
        using (Process process = Process.Start(processStartInfo))
        {
          // Blocks until the helper program exits. Failures, including a declined elevation
          // prompt, are shown in a message box, and the method then returns false.
          process.WaitForExit();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Returns true when at least one mst_common row has COM_KEY 'OUTPUT_SETTING' and COM_NAME
    /// 'CSV_ZIP'. Each IsScript method below follows this exact shape and differs only in the key
    /// pair it counts.
    /// </summary>
    private bool IsScript3541()
    {
      bool retBool = false;
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText =
            "SELECT COUNT(1) FROM MST_COMMON WHERE COM_KEY = 'OUTPUT_SETTING' AND COM_NAME = 'CSV_ZIP'";

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);

              // COUNT(1) yields one row. Its value is read back as text and parsed, so any count
              // of 1 or more gives true.
              if (dt.Rows.Count > 0 && int.Parse(dt.Rows[0][0].ToString()) > 0)
              {
                retBool = true;
              }
            }
          }
        }
      }
      return retBool;
    }

    /// <summary>
    /// Checks the PostgreSQL catalog for an ordinary table (relkind 'r') named data_output_layout.
    /// The check does not filter by schema, so a table of that name in any schema makes it true.
    /// The name match is exact and case-sensitive.
    /// </summary>
    private bool ExistDataOutputLayout()
    {
      bool retBool = false;
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText =
            "SELECT COUNT(1) FROM pg_class WHERE relkind = 'r' AND relname = 'data_output_layout'";

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);
              // The first row is read without a row-count check, relying on COUNT returning
              // exactly one row.
              if (int.Parse(dt.Rows[0][0].ToString()) > 0)
              {
                retBool = true;
              }
            }
          }
        }
      }
      return retBool;
    }

    /// <summary>
    /// Same existence check as IsScript3541, applied to the OUTPUT_SETTING /
    /// PDF_ADJUST_CELL_VERTICAL pair.
    /// </summary>
    private bool IsScript12100()
    {
      bool retBool = false;
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText =
            "SELECT COUNT(1) FROM MST_COMMON WHERE COM_KEY = 'OUTPUT_SETTING' AND COM_NAME = 'PDF_ADJUST_CELL_VERTICAL'";

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);

              if (dt.Rows.Count > 0 && int.Parse(dt.Rows[0][0].ToString()) > 0)
              {
                retBool = true;
              }
            }
          }
        }
      }
      return retBool;
    }

    /// <summary>
    /// Same existence check, for the API_MODE / UPDATE_REPORT_CLEAR_MODE pair.
    /// </summary>
    private bool IsScript9948_1()
    {
      bool retBool = false;
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText =
            "SELECT COUNT(1) FROM MST_COMMON WHERE COM_KEY = 'API_MODE' AND COM_NAME = 'UPDATE_REPORT_CLEAR_MODE'";

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);

              if (dt.Rows.Count > 0 && int.Parse(dt.Rows[0][0].ToString()) > 0)
              {
                retBool = true;
              }
            }
          }
        }
      }
      return retBool;
    }

    /// <summary>
    /// Same existence check, for the IPAD_SETTING / APPLICANT_LOCK_TYPE pair.
    /// </summary>
    private bool IsScript9948_2()
    {
      bool retBool = false;
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText =
            "SELECT COUNT(1) FROM MST_COMMON WHERE COM_KEY = 'IPAD_SETTING' AND COM_NAME = 'APPLICANT_LOCK_TYPE'";

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);

              if (dt.Rows.Count > 0 && int.Parse(dt.Rows[0][0].ToString()) > 0)
              {
                retBool = true;
              }
            }
          }
        }
      }
      return retBool;
    }

    /// <summary>
    /// Same existence check, for the OUTPUT_SETTING / XDW pair.
    /// </summary>
    private bool IsScript5267()
    {
      bool retBool = false;
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText =
            "SELECT COUNT(1) FROM MST_COMMON WHERE COM_KEY = 'OUTPUT_SETTING' AND COM_NAME = 'XDW'";

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);

              if (dt.Rows.Count > 0 && int.Parse(dt.Rows[0][0].ToString()) > 0)
              {
                retBool = true;
              }
            }
          }
        }
      }
      return retBool;
    }

    /// <summary>
    /// Same existence check, for the LOCK_SETTING / REPORT_STRICT_LOCK pair.
    /// </summary>
    private bool IsScriptLock()
    {
      bool retBool = false;
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText =
            "SELECT COUNT(1) FROM MST_COMMON WHERE COM_KEY = 'LOCK_SETTING' AND COM_NAME = 'REPORT_STRICT_LOCK'";

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);

              if (dt.Rows.Count > 0 && int.Parse(dt.Rows[0][0].ToString()) > 0)
              {
                retBool = true;
              }
            }
          }
        }

      }
      return retBool;
    }

    /// <summary>
    /// Returns the com_value rows stored for PDF_BASE_FONT / FONT_FILE. Unlike the IsScript checks,
    /// the table itself is handed back. When the key is absent the table has zero rows, so callers
    /// must check Rows.Count before reading a value.
    /// </summary>
    private DataTable GetMstCommonFontSetting()
    {
      using (PgSqlConnection con = new Devart.Data.PostgreSql.PgSqlConnection(this._connectionString))
      {
        con.Open();
        using (PgSqlDataAdapter sqlda = new Devart.Data.PostgreSql.PgSqlDataAdapter())
        {
          using (PgSqlCommand cmd = new Devart.Data.PostgreSql.PgSqlCommand())
          {
            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText =
            "SELECT com_value FROM MST_COMMON WHERE COM_KEY = 'PDF_BASE_FONT' AND COM_NAME = 'FONT_FILE'";

            sqlda.SelectCommand = cmd;
            cmd.Parameters.Clear();

            using (var dt = new DataTable())
            {
              sqlda.Fill(dt);
              return dt;
            }
          }
        }
      }
    }
  }
}

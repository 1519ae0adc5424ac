/*
 * Upgrades an existing installation in place. ConvertData first picks a database connection and an
 * install folder, either from the form's fields or, when _userName is set, from the application
 * configuration formatted with that name. It then checks the .NET Framework release and reads the
 * product version of the installed manager assembly. That version drives a long, ascending chain
 * of independent threshold checks: every step whose threshold is above the installed version runs,
 * in file order, so an old install replays all later steps. The steps call the class's
 * ExecuteScript, UpdateServer and config helpers, which share _connectionString and _installDir
 * set at the start, and they report progress through progressName and WriteLog. After the chain
 * come custom scripts, the server module update, config updates and cleanup, then a CSV line
 * records the old and new versions and the form closes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Diagnostics;
using System.Configuration;
using System.IO;
using Microsoft.Win32;
using System.Data.OleDb;
using Devart.Data.PostgreSql;

namespace ImageConverter
{
    public partial class ConMasUpdater : Form
    {
        /// <summary>
        /// Runs the whole upgrade in one call and works in one of two modes, chosen by whether
        /// _userName is empty. Early returns stop the run without changing anything after the point
        /// where they occur. Any exception is logged, shown to the user and rethrown to the caller.
        /// The finally block re-enables userPanel and panelButtons on every exit path.
        /// </summary>
        private void ConvertData()
        {
            try
            {
                // Written before the mode choice, so every run leaves a start marker in the log,
                // including runs the user cancels at the dialog.
                WriteLog("Update start");

                // An empty _userName selects the interactive path, which reads everything from the
                // form and asks for confirmation. A non-empty _userName selects the path that
                // formats values from the application configuration and shows no confirmation
                // dialog.
                if (string.IsNullOrEmpty(_userName))
                {
                    // CONNECTTION_TEMPLETE receives five trimmed field values in this order:
                    // database, password, host, port, user id. Its placeholders {0} to {4} must
                    // follow that order.
                    _connectionString = string.Format(CONNECTTION_TEMPLETE, databaseText.Text.Trim(), passwordText.Text.Trim(), hostName.Text.Trim(), portNoText.Text.Trim(), UserIdText.Text.Trim());
                    // Button2 is the default button, so pressing Enter cancels. A cancel returns
                    // before anything is touched, and the finally block still re-enables the
                    // panels.
                    if (MessageBox.Show(EXECUTE_MESSAGE, "Information", MessageBoxButtons.OKCancel
                        , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        return;
                    }
                    // The user panel is disabled so its fields can't change while later steps read
                    // them. Update() then repaints the form at once, so the disabled state shows
                    // before the long work begins.
                    userPanel.Enabled = false;
                    Update();
                }
                else
                {
                    // The "db" connection string and the "cloudPath" setting are format templates
                    // whose {0} is replaced by _userName. If either entry is absent, its lookup
                    // returns null and the next use throws; the outer catch then logs, shows and
                    // rethrows the error.
                    _connectionString = String.Format(ConfigurationManager.ConnectionStrings["db"].ConnectionString, _userName);
                    // The computed folder is also written into installFolderText, so the form
                    // shows which install is being upgraded.
                    installFolderText.Text = string.Format(ConfigurationManager.AppSettings["cloudPath"], _userName);
                    Update();
                }

                // _installDir is shared with the helper methods called below. In the configured
                // mode it is formatted again from cloudPath rather than read back from the text
                // box, which gives the same string that was put in the box above.
                if (string.IsNullOrEmpty(_userName))
                {
                    // The interactive mode uses the trimmed folder the user typed, so a trailing
                    // space in the box does not reach the paths built from _installDir.
                    _installDir = installFolderText.Text.Trim();
                }
                else
                {
                    _installDir = string.Format(ConfigurationManager.AppSettings["cloudPath"], _userName);
                }

                // IsValid runs only after both the connection string and _installDir are set, so
                // it can check either of them.
                if (!IsValid())
                {
                    // Re-enabling the panel here lets the user correct the fields and start again.
                    // The finally block would also do this on the way out.
                    userPanel.Enabled = true;
                    return;
                }

                // Opens the .NET Framework 4 setup key through the 32-bit registry view. The using
                // block disposes the key on every path, including the early returns below.
                using (RegistryKey rKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    // A missing key or a missing Release value is treated the same as a framework
                    // that is too old, and the run stops before any change.
                    if (rKey == null || rKey.GetValue("Release") == null)
                    {
                        MessageBox.Show(INSTALL_FW_VERSION_ERROR);
                        return;
                    }

                    // The Release value is cast straight to int. A value stored with another
                    // registry type throws here and reaches the outer catch.
                    int fwVersion = (int)rKey.GetValue("Release");
                    // Two thresholds give two different messages. A Release below 379893 shows
                    // INSTALL_FW_VERSION_ERROR, a Release from 379893 up to 461807 shows
                    // INSTALL_FW_VERSION_ERROR2, and 461808 or above continues. For example, a
                    // Release of 400000 passes this check and stops at the next one.
                    if (fwVersion < 379893)
                    {
                        MessageBox.Show(INSTALL_FW_VERSION_ERROR);
                        return;
                    }
                    if(fwVersion < 461808)
                    {
                        MessageBox.Show(INSTALL_FW_VERSION_ERROR2);
                        return;
                    }
                }
                // The installed version is the ProductVersion of ConMasManager.dll under
                // _installDir. A missing file, or a ProductVersion that Version can't parse,
                // throws and ends the run through the outer catch. Leading zeros are dropped when
                // parsing, so the literal "3.0.0000.0" below equals 3.0.0.0.
                Version curVersion = new Version(FileVersionInfo.GetVersionInfo(_installDir.Trim() + "\\ConMasManager\\bin\\ConMasManager.dll").ProductVersion);

                if (curVersion.CompareTo(new Version("3.0.0000.0")) > 0)
                {
                    if (curVersion.CompareTo(new Version("3.0.3034.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        // Update repaints only the label, so the new status is visible before
                        // ExecuteScript blocks. The same label, log and repaint sequence comes
                        // before most of the steps below.
                        progressName.Update();
                        // ExecuteScript receives only a file name, so locating and applying
                        // scripts3034.xml is left to that helper. The steps rely on being applied
                        // in this ascending order.
                        this.ExecuteScript("scripts3034.xml");
                    }

                    // A ProductVersion with only three parts leaves Revision undefined, and
                    // Version sorts an undefined part below 0. So 3.0.3087 compares below
                    // 3.0.3087.0 and this step would still run for it.
                    if (curVersion.CompareTo(new Version("3.0.3087.0")) < 0)
                    {
                        //実行ファイルの更新
                        progressName.Text = "Update File...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        // UpdateServer receives a name tied to this version. This call is separate
                        // from the final UpdateServer call near the end of the run.
                        UpdateServer("Server3087");
                    }

                    if (curVersion.CompareTo(new Version("3.1.0000.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        // The 3.1 step runs the database script first and then merges the mail
                        // settings and changes folder permissions. In the configured mode it also
                        // rebuilds definitions.
                        this.ExecuteScript("scripts3.1.xml");

                        //メール設定
                        XElement local = XElement.Load(_installDir.Trim() + "\\SettingFiles\\xml\\Mail.xml");
                        // The shipped Mail.xml is read by a relative path, so it resolves against
                        // the process's current directory, not _installDir. The installed copy was
                        // loaded just above.
                        XElement server = XElement.Load("Mail.xml");
                        // Only elements of the send section whose name is absent from the
                        // installed file are copied. Values the installation already has are kept,
                        // and running the merge twice adds nothing new. If either file has no send
                        // element, Element returns null and the loop throws.
                        foreach (XElement elem in server.Element("send").Elements())
                        {
                            if (local.Element("send").Element(elem.Name) == null)
                            {
                                local.Element("send").Add(elem);
                            }
                        }
                        // The merged document overwrites the installed Mail.xml in place.
                        local.Save(_installDir.Trim() + "\\SettingFiles\\xml\\Mail.xml");

                        //rdlファイルフォルダの権限を追加（独自出力の作成）
                        RunProcess("icacls", "\"" + Path.Combine(_installDir, "SettingFiles") + "\" /grant IIS_IUSRS:F /T /Q");
                        // The icacls grant just above runs in both modes; it gives IIS_IUSRS full
                        // control over SettingFiles recursively and quietly. Only the configured
                        // mode rebuilds definitions here.
                        if(!string.IsNullOrEmpty(_userName))
                        {
                            // Any failure from BuiltDefV30 is swallowed without logging, so the
                            // upgrade goes on to the next step even when the rebuild fails.
                            try
                            {
                                //SQL定義を作りなおす
                                progressName.Text = "Import definition...";
                                WriteLog(progressName.Text);
                                progressName.Update();
                                BuiltDefV30();
                            }
                            catch
                            {

                            }
                        }
                    }
                    // Unlike most steps, this one also runs on newer installs whenever
                    // IsScript3541 returns false, so its script can be applied after its version
                    // has passed.
                    if (curVersion.CompareTo(new Version("3.1.3541.0")) < 0 || !IsScript3541() )
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts3541.xml");
                    }
                    // With curVersion 3.1.3550.0 this step runs, because build 3550 is below 3561
                    // and the major and minor parts are equal.
                    if (curVersion.CompareTo(new Version("3.1.3561.0")) < 0)
                    {
                        // Only the cluster_role_holder value under send is replaced, and only when
                        // the installed file already has that element. The new value comes from
                        // Mail3561.xml in the current directory, and the line throws if that file
                        // lacks the element.
                        XElement local = XElement.Load(_installDir.Trim() + "\\SettingFiles\\xml\\Mail.xml");
                        XElement server = XElement.Load("Mail3561.xml");
                        //高可用性関連のfix版登録先メール
                        if (local.Element("send").Element("cluster_role_holder") != null)
                        {
                            local.Element("send").Element("cluster_role_holder").Value = server.Element("send").Element("cluster_role_holder").Value;
                        }
                        // The installed file is saved even when no element changed.
                        local.Save(_installDir.Trim() + "\\SettingFiles\\xml\\Mail.xml");
                    }
                    if (curVersion.CompareTo(new Version("3.1.3620.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts3620.xml");
                    }
                    if (curVersion.CompareTo(new Version("3.1.3705.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts3705.xml");
                    }
                    if (curVersion.CompareTo(new Version("3.1.3810.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts3810.xml");
                    }
                    if (curVersion.CompareTo(new Version("3.2.0000.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts3.2.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.0.0000.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts4.0.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.2.0000.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        // This step runs two scripts, scripts4.2.xml first and then the second
                        // file, under a single progress update.
                        this.ExecuteScript("scripts4.2.xml");
                        //メールメニュー、取引履歴メニューの追加
                        this.ExecuteScript("scriptsFUNC_REP_CLUSTER_TRIGGER4_2_1.xml");

                    }
                    if (curVersion.CompareTo(new Version("4.2.4726.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts4726.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.2.4775.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts4775.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.2.4900.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts4900.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.2.4917.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts4917.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.2.4961.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts4961.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.2.5044.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5044.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.2.5090.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5090.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.3.5184.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5184.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.3.5190.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5190.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.3.5227.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5227.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.3.5267.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5267.xml");
                    }
                    if (curVersion.CompareTo(new Version("4.4.0000.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        // scripts5267.xml may already have run in the 4.3.5267 step. This second
                        // run happens only when IsScript5267 returns false, and it always comes
                        // before scripts4.4.xml.
                        if(!IsScript5267())
                        {
                            this.ExecuteScript("scripts5267.xml");
                        }
                        this.ExecuteScript("scripts4.4.xml");
                    }
                    if (curVersion.CompareTo(new Version("5.0.0000.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5.0.xml");
                    }
                    // lock.xml is not tied to a version. It runs on any upgrade where IsScriptLock
                    // returns false, placed after the 5.0 step and before the 5.0.5554 step, and
                    // it sets no progress label.
                    if (!IsScriptLock())
                    {
                        //スクリプトの更新
                        this.ExecuteScript("lock.xml");
                    }
                    // Version steps resume after the lock check. For example, an install at
                    // 5.0.5600.0 skips this step but runs the 5684 and 5786 steps and everything
                    // after them.
                    if (curVersion.CompareTo(new Version("5.0.5554.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5554.xml");
                    }
                    if (curVersion.CompareTo(new Version("5.0.5684.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5684.xml");
                    }
                    // Server files for this version are replaced before its script runs. The 6188
                    // and 7524 steps follow the same order.
                    if (curVersion.CompareTo(new Version("5.0.5786.0")) < 0)
                    {
                        //実行ファイルの更新
                        progressName.Text = "Update File...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        UpdateServer("Server5786");
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5786.xml");
                    }
                    if (curVersion.CompareTo(new Version("5.1.5892.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5892.xml");
                    }
                    if (curVersion.CompareTo(new Version("5.1.5960.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts5960.xml");
                    }
                    if (curVersion.CompareTo(new Version("5.1.6022.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6022.xml");
                    }
                    
                    if (curVersion.CompareTo(new Version("5.1.6113.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8785.xml");
                    }

                    if (curVersion.CompareTo(new Version("5.1.6188.0")) < 0)
                    {
                        //実行ファイルの更新
                        progressName.Text = "Update File...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        UpdateServer("Server6188");
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6188.xml");
                    }

                    // Font deletion failures are only logged, so this step still goes on to
                    // scripts6255.xml. Unlike elsewhere in the chain, an exception here does not
                    // end the run.
                    if (curVersion.CompareTo(new Version("5.1.6255.0")) < 0)
                    {
                        //Fontファイル削除
                        progressName.Text = "font file deleting...";
                        try
                        {
                            WriteLog(progressName.Text);
                            progressName.Update();
                            DeleteFontFile();
                        }
                        catch (Exception ex)
                        {
                            WriteLog(ex.ToString());
                        }
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6255.xml");
                    }

                    if (curVersion.CompareTo(new Version("5.1.6347.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6330.xml");
                    }

                    if (curVersion.CompareTo(new Version("5.1.6361.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6361.xml");
                    }

                    if (curVersion.CompareTo(new Version("5.1.6410.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6410.xml");
                    }

                    if (curVersion.CompareTo(new Version("5.1.6453.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6453.xml");
                    }

                    if (curVersion.CompareTo(new Version("5.1.6523.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6523.xml");
                    }

                    if (curVersion.CompareTo(new Version("5.1.6625.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6625.xml");
                        // From this step on, a line is logged after each script finishes. A
                        // progress line with no matching completion line marks the script that
                        // threw.
                        WriteLog("scripts6625.xml update");

                    }

                    if (curVersion.CompareTo(new Version("5.2.6668.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6668.xml");
                        WriteLog("scripts6668.xml update");

                    }

                    if (curVersion.CompareTo(new Version("5.2.6833.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts6833.xml");
                        WriteLog("scripts6833.xml update");
                    }

                    if (curVersion.CompareTo(new Version("5.2.7040.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts7040.xml");
                        WriteLog("scripts7040.xml update");
                    }

                    if (curVersion.CompareTo(new Version("5.2.7051.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts7051.xml");
                        WriteLog("scripts7051.xml update");
                    }

                    if (curVersion.CompareTo(new Version("5.2.7070.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts7070.xml");
                        WriteLog("scripts7070.xml update");
                    }
                    if (curVersion.CompareTo(new Version("5.2.7141.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts7141.xml");
                        WriteLog("scripts7141.xml update");
                    }
                    if (curVersion.CompareTo(new Version("5.2.7378.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts7378.xml");
                        WriteLog("scripts7378.xml update");
                    }

                    // As with the 5786 and 6188 steps, UpdateServer runs before this step's
                    // script, under its own "Update File..." label.
                    if (curVersion.CompareTo(new Version("5.2.7524.0")) < 0)
                    {
                        //実行ファイルの更新
                        progressName.Text = "Update File...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        UpdateServer("Server7524");
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts7524.xml");
                        WriteLog("scripts7524.xml update");
                    }

                    if (curVersion.CompareTo(new Version("5.2.7661.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts7661.xml");
                        WriteLog("scripts7661.xml update");
                    }

                    if (curVersion.CompareTo(new Version("5.2.7787.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts7787.xml");
                        WriteLog("scripts7787.xml update");
                    }

                    // The first 6.0 step. An install at 5.2.7800.0 skips every 5.x step above and
                    // starts the chain here.
                    if (curVersion.CompareTo(new Version("6.0.8016.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8016.xml");
                        WriteLog("scripts8016.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.8110.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8110.xml");
                        WriteLog("scripts8110.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.8202.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8202.xml");
                        WriteLog("scripts8202.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.8364.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8364.xml");
                        WriteLog("scripts8364.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.8441.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8441.xml");
                        WriteLog("scripts8441.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.8752.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8752.xml");
                        WriteLog("scripts8752.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.8798.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8798.xml");
                        WriteLog("scripts8798.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.8907.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts8907.xml");
                        WriteLog("scripts8907.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.9007.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts9007.xml");
                        WriteLog("scripts9007.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.9156.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts9156.xml");
                        WriteLog("scripts8907.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.9455.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts9455.xml");
                        WriteLog("scripts9455.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.9516.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts9516.xml");
                        WriteLog("scripts9516.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.0.9863.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts9863.xml");
                        WriteLog("scripts9863.xml update");
                    }

                    // The two 9948 scripts are not tied to a version. Each runs on any supported
                    // install whenever its own check returns false, between the 6.0.9863 and
                    // 6.1.10100 steps.
                    if (!IsScript9948_1())
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts9948_1.xml");
                        WriteLog("scripts9863_1.xml update");
                    }

                    if (!IsScript9948_2())
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts9948_2.xml");
                        WriteLog("scripts9863_2.xml update");
                    }


                    if (curVersion.CompareTo(new Version("6.1.10100.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts10100.xml");
                        WriteLog("scripts10100.xml update");
                    }

                    if (curVersion.CompareTo(new Version("6.1.10200.0")) < 0)
                    {
                        //スクリプトの更新
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts10200.xml");
                        WriteLog("scripts10200.xml update");
                        // UpdateAppConfig10200 runs between the two scripts of this step. Its
                        // config change comes after scripts10200.xml and before
                        // scripts10200_1.xml.
                        UpdateAppConfig10200();
                        //ユーザー数分マスタに登録するSQLが必要となるためスクリプト実行
                        progressName.Text = "Update script...";
                        WriteLog(progressName.Text);
                        progressName.Update();
                        this.ExecuteScript("scripts10200_1.xml");
                        WriteLog("scripts10200_1.xml update");

                        // Password history rows are inserted only when
                        // IsExistRecordPasswordHistory returns false, so an existing record skips
                        // the insert.
                        if (!IsExistRecordPasswordHistory())
                        {
                            InsertHistoryUserPassword();
                        }
                    }

                    // Steps from here until the custom script set no progress label, so
                    // progressName keeps the last text shown while these scripts run.
                    if (curVersion.CompareTo(new Version("6.2.10580.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts10580.xml");
                        WriteLog("scripts10580.xml update");
                        // SetMail and SetReportTable run after scripts10580.xml, in that order,
                        // and each is logged once it returns.
                        this.SetMail();
                        WriteLog("SetMail update");
                        this.SetReportTable();
                        WriteLog("SetReportTable update");
                    }
                    if (curVersion.CompareTo(new Version("6.2.10790.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts10790.xml");
                        WriteLog("scripts10790.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.2.10901.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts10901.xml");
                        WriteLog("scripts10901.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.2.11158.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts11158.xml");
                        WriteLog("scripts11158.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.2.11368.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts11368.xml");
                        WriteLog("scripts11368.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.2.11735.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts11735.xml");
                        WriteLog("scripts11735.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.2.11895.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts11895.xml");
                        WriteLog("scripts11895.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.3.12100.0")) < 0)
                    {
                        // Within this step, scripts12100.xml runs only when IsScript12100 returns
                        // false. Exactly one follow-up script then runs: scripts12100_2.xml when
                        // ExistDataOutputLayout returns true, otherwise scripts12100_1.xml.
                        if (!IsScript12100())
                        {
                            //スクリプトの更新
                            this.ExecuteScript("scripts12100.xml");
                            WriteLog("scripts12100.xml update");
                        }
                        if(ExistDataOutputLayout())
                        {
                            //スクリプトの更新
                            this.ExecuteScript("scripts12100_2.xml");
                            WriteLog("scripts12100_2.xml update");
                        }
                        else
                        {
                            //スクリプトの更新
                            this.ExecuteScript("scripts12100_1.xml");
                            WriteLog("scripts12100_1.xml update");
                        }
                    }
                    if (curVersion.CompareTo(new Version("6.3.12298.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts12298.xml");
                        WriteLog("scripts12298.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.3.12490.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts12490.xml");
                        WriteLog("scripts12490.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.3.12633.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts12633.xml");
                        WriteLog("scripts12633.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.3.12751.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts12751.xml");
                        WriteLog("scripts12751.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.3.12884.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts12884.xml");
                        WriteLog("scripts12884.xml update");
                    }
                    if (curVersion.CompareTo(new Version("6.3.12950.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts12950.xml");
                        WriteLog("scripts12950.xml update");
                    }
                    // The first 7.0 step. An install at 6.3.13000.0 skips the 6.3.12950 step,
                    // because 13000 is above 12950, but runs this one, because major 6 is below 7.
                    if (curVersion.CompareTo(new Version("7.0.13191.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts13191.xml");
                        WriteLog("scripts13191.xml update");
                    }
                    if (curVersion.CompareTo(new Version("7.0.13339.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts13297.xml");
                        //スクリプトの更新
                        WriteLog("scripts13297 update");
                    }
                    if (curVersion.CompareTo(new Version("7.0.13572.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts13507.xml");
                        //スクリプトの更新
                        WriteLog("scripts13507 update");
                    }
                    if (curVersion.CompareTo(new Version("7.1.13593.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts13593.xml");
                        //スクリプトの更新
                        WriteLog("scripts13593 update");
                    }
                    if (curVersion.CompareTo(new Version("7.1.13672.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts13672.xml");
                        //スクリプトの更新
                        WriteLog("scripts13672 update");
                    }
                    // The web config location change happens before scripts13709.xml. The
                    // forms-authentication part follows only under the LoginMode condition below.
                    if (curVersion.CompareTo(new Version("7.1.13709.0")) < 0)
                    {
                        WriteLog("UpdateAppConfigLocation start");
                        //web.configの更新
                        UpdateAppConfigLocation();
                        WriteLog("UpdateAppConfigLocation end");
                        //スクリプトの更新
                        this.ExecuteScript("scripts13709.xml");
                        //スクリプトの更新
                        WriteLog("scripts13709 update");
                        // ConfigurationManager reads this updater's own configuration, so
                        // LoginMode must be set there. Any value other than the exact string "1",
                        // or a missing key, skips the forms update and scripts13709_2.xml.
                        if (ConfigurationManager.AppSettings["LoginMode"] != null && ConfigurationManager.AppSettings["LoginMode"] == "1")
                        {
                            WriteLog("UpdateAppConfigAuthTypeForms start");
                            //web.configの更新
                            UpdateAppConfigAuthTypeForms();
                            WriteLog("UpdateAppConfigAuthTypeForms end");
                            //スクリプトの更新
                            this.ExecuteScript("scripts13709_2.xml");
                            //スクリプトの更新
                            WriteLog("scripts13709_2 update");
                        }
                    }

                    if (curVersion.CompareTo(new Version("7.1.13860.0")) < 0)
                    {
                        //スクリプトの更新
                        this.ExecuteScript("scripts13860.xml");
                        //スクリプトの更新
                        WriteLog("scripts13860 update");
                    }

                    // The API location change to the config comes before this step's script.
                    if (curVersion.CompareTo(new Version("7.2.14086.0")) < 0)
                    {
                        WriteLog("Update UpdateAppConfigLocationForConMasAPI start");
                        //web.configの更新
                        UpdateAppConfigLocationForConMasAPI();
                        WriteLog("Update UpdateAppConfigLocationForConMasAPI end");

                        //スクリプトの更新
                        this.ExecuteScript("scripts14086.xml");
                        //スクリプトの更新
                        WriteLog("scripts14086 update");
                    }

                    // UpdateAppConfigMVC5 changes the config before scripts14345.xml runs, and
                    // start and end log lines bracket the change.
                    if (curVersion.CompareTo(new Version("7.3.14345.0")) < 0)
                    {
                        WriteLog("mvc5 update start");
                        //web.configの更新
                        UpdateAppConfigMVC5();
                        WriteLog("mvc5 update end");

                        //スクリプトの更新
                        this.ExecuteScript("scripts14345.xml");
                        //スクリプトの更新
                        WriteLog("scripts14345 update");
                    }

                    // This step runs two scripts back to back, with no check between them, once
                    // the threshold applies.
                    if (curVersion.CompareTo(new Version("7.3.14608.0")) < 0)
                    {
                        WriteLog("scripts14608 update start");
                        //スクリプトの更新(社内用)
                        this.ExecuteScript("scripts14608.xml");
                        //スクリプトの更新(ON-PRE送信用)
                        this.ExecuteScript("scripts14608ONPRE.xml");
                        WriteLog("scripts14608 update end");
                    }

                    // The script runs first and the secure cookie config change second. Each has
                    // start and end log lines, so a missing end line shows which of the two
                    // failed.
                    if (curVersion.CompareTo(new Version("8.0.15024.0")) < 0) // SecurityVulnerabilityAddressingV2
                    {
                        WriteLog("scripts15024 update start");

                        // スクリプト(社内用)実行
                        this.ExecuteScript("scripts15024.xml");

                        WriteLog("scripts15024 update end");

                        WriteLog("web.config Add Secure Cookie start");
                        // web.configアプデ処理
                        UpdateAppConfigSecureCookie();
                        WriteLog("web.config Add Secure Cookie end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.15364.0")) < 0)
                    {
                        WriteLog("scripts15364 update start");

                        // 受入品質改善

                        // スクリプト(社内用)実行
                        this.ExecuteScript("scripts15364.xml");

                        WriteLog("scripts15364 update end");
                    }

                    
                    // Each step in this run of blocks logs a start line before its script and an
                    // end line after it. A start line without an end line marks the step that
                    // threw.
                    if (curVersion.CompareTo(new Version("8.0.15454.0")) < 0)
                    {
                        WriteLog("scripts15454 8.0.21010 update start");

                        this.ExecuteScript("scripts15454.xml");

                        WriteLog("scripts15454 8.0.21010 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.15778.0")) < 0)
                    {
                        WriteLog("scripts15778 8.0.21020 update start");

                        this.ExecuteScript("scripts15778.xml");

                        WriteLog("scripts15778 8.0.21020 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.16015.0")) < 0)
                    {
                        WriteLog("scripts16015 8.0.21030 update start");

                        this.ExecuteScript("scripts16015.xml");

                        WriteLog("scripts16015 8.0.21030 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.16259.0")) < 0)
                    {
                        WriteLog("scripts16209 8.0.21040 update start");

                        this.ExecuteScript("scripts16209.xml");

                        WriteLog("scripts16209 8.0.21040 update end");
                    }


                    if (curVersion.CompareTo(new Version("8.0.16432.0")) < 0)
                    {
                        WriteLog("scripts16432 8.0.21060 update start");

                        this.ExecuteScript("scripts16432.xml");

                        WriteLog("scripts16432 8.0.21060 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.16596.0")) < 0)
                    {
                        WriteLog("scripts16596 8.0.21070 update start");

                        this.ExecuteScript("scripts16596.xml");

                        WriteLog("scripts16596 8.0.21070 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.16830.0")) < 0)
                    {
                        WriteLog("scripts16830 8.0.21090 update start");

                        this.ExecuteScript("scripts16830.xml");

                        WriteLog("scripts16830 8.0.21090 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.17285.0")) < 0)
                    {
                        WriteLog("scripts17285 8.0.21100 update start");

                        this.ExecuteScript("scripts17285.xml");

                        WriteLog("scripts17285 8.0.21100 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.17958.0")) < 0)
                    {
                        WriteLog("scripts17958 8.0.22020 update start");

                        this.ExecuteScript("scripts17958.xml");

                        WriteLog("scripts17958 8.0.22020 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.18440.0")) < 0)
                    {
                        WriteLog("scripts18440 8.0.22030 update start");

                        this.ExecuteScript("scripts18440.xml");

                        WriteLog("scripts18440 8.0.22030 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.18622.0")) < 0)
                    {
                        WriteLog("scripts18622 8.0.22031 update start");

                        this.ExecuteScript("scripts18662.xml");

                        WriteLog("scripts18622 8.0.22031 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.18670.0")) < 0)
                    {
                        WriteLog("scripts18670 8.0.22040 update start");

                        this.ExecuteScript("scripts18670.xml");

                        WriteLog("scripts18670 8.0.22040 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.18858.0")) < 0)
                    {
                        WriteLog("scripts18858 8.0.22050 update start");

                        this.ExecuteScript("scripts18858.xml");

                        WriteLog("scripts18858 8.0.22050 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.19103.0")) < 0)
                    {
                        WriteLog("scripts19103 8.0.22060 update start");

                        this.ExecuteScript("scripts19103.xml");

                        WriteLog("scripts19103 8.0.22060 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.19410.0")) < 0)
                    {
                        WriteLog("scripts19410 8.0.22070 update start");

                        this.ExecuteScript("scripts19410.xml");

                        WriteLog("scripts19410 8.0.22070 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.19616.0")) < 0)
                    {
                        WriteLog("scripts19616 8.0.22080 update start");

                        this.ExecuteScript("scripts19616.xml");

                        WriteLog("scripts19616 8.0.22080 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.19841.0")) < 0)
                    {
                        WriteLog("scripts19841 8.0.22090 update start");

                        this.ExecuteScript("scripts19841.xml");

                        WriteLog("scripts19841 8.0.22090 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.20065.0")) < 0)
                    {
                        WriteLog("scripts20065 8.0.22100 update start");

                        this.ExecuteScript("scripts20065.xml");

                        WriteLog("scripts20065 8.0.22100 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.0.20213.0")) < 0)
                    {
                        WriteLog("scripts20065 8.0.22110 update start");

                        this.ExecuteScript("scripts20213.xml");

                        WriteLog("scripts20065 8.0.22110 update end");
                    }



                    // The first 8.1 step. An install at 8.0.20300.0 skips every 8.0 step above and
                    // starts here.
                    if (curVersion.CompareTo(new Version("8.1.20668.0")) < 0)
                    {
                        WriteLog("scripts20668 8.1.23020 update start");

                        this.ExecuteScript("scripts20668.xml");

                        WriteLog("scripts20668 8.1.23020 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.21136.0")) < 0)
                    {
                        WriteLog("scripts20668 8.1.23040 update start");

                        this.ExecuteScript("scripts21136.xml");

                        WriteLog("scripts20668 8.1.23040 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.21868.0")) < 0)
                    {
                        WriteLog("scripts21868 8.1.23100 update start");

                        this.ExecuteScript("scripts21868.xml");

                        WriteLog("scripts21868 8.1.23100 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.23101.0")) < 0)
                    {
                        WriteLog("scripts21868 8.1.23101 update start");

                        WriteLog("scripts21868 8.1.23101 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.24020.0")) < 0)
                    {
                        WriteLog("scripts21868 8.1.24020 update start");

                        this.ExecuteScript("scripts24020.xml");

                        WriteLog("scripts21868 8.1.24020 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.24040.0")) < 0)
                    {
                        WriteLog("scripts24040 8.1.24040 update start");

                        this.ExecuteScript("scripts24040.xml");

                        WriteLog("scripts24040 8.1.24040 update end");
                    }

                    // Besides scripts24070.xml, this step adds API settings through
                    // AddAPIConfigAppSettings and then calls ActiveateLicense, in that order.
                    if (curVersion.CompareTo(new Version("8.1.24070.0")) < 0)
                    {
                        WriteLog("scripts24070 8.1.24070 update start");

                        this.ExecuteScript("scripts24070.xml");

                        // API認証モード設定
                        this.AddAPIConfigAppSettings();

                        // 開発中ライセンス有効化機能でソフトが壊れた場合の対応
                        this.ActiveateLicense();

                        WriteLog("scripts24070 8.1.24070 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.24072.0")) < 0)
                    {
                        WriteLog("scripts24072 8.1.24072 update start");

                        this.ExecuteScript("scripts24072.xml");

                        WriteLog("scripts24072 8.1.24072 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.24110.0")) < 0)
                    {
                        WriteLog("scripts24072 8.1.24110 update start");

                        this.ExecuteScript("scripts24110.xml");

                        WriteLog("scripts24072 8.1.24110 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.24120.0")) < 0)
                    {
                        WriteLog("scripts24072 8.1.24120 update start");

                        this.ExecuteScript("scripts24120.xml");

                        WriteLog("scripts24072 8.1.24120 update end");
                    }

                    if (curVersion.CompareTo(new Version("8.1.25050.0")) < 0)
                    {
                        WriteLog("scripts25050 8.1.25050 update start");

                        this.ExecuteScript("scripts25050.xml");

                        WriteLog("scripts25050 8.1.25050 update end");
                    }


                    // The last numbered step. An install at 8.2.25070.0 or later runs none of the
                    // numbered steps but still runs everything after this block.
                    if (curVersion.CompareTo(new Version("8.2.25070.0")) < 0)
                    {
                        WriteLog("scripts25070 8.2.25070 update start");

                        this.ExecuteScript("scripts25070.xml");

                        WriteLog("scripts25070 8.2.25070 update end");
                    }




                    //プロジェクトされ独自スクリプト
                    progressName.Text = "Update user script...";
                    WriteLog(progressName.Text);
                    progressName.Update();
                    // CustomScript.xml runs on every upgrade of a supported install, after all
                    // version steps, whatever curVersion is.
                    this.ExecuteScript("CustomScript.xml");

                    //実行ファイルの更新
                    progressName.Text = "Update server module...";
                    WriteLog(progressName.Text);
                    progressName.Update();
                    // The final server module update runs after all scripts. It is followed, in
                    // this order, by the manager config update, the app config update, and
                    // AddConfigToRuntime for the Web and API names.
                    UpdateServer("");
                    UpdateManagerConfig();
                    UpdateAppConfig();
                    AddConfigToRuntime("Web");
                    AddConfigToRuntime("API");

                    // Directory cleanup comes after all config files are written.
                    RemoveEnUSDirectory();
                    RemoveTemporaryDirectory();

                    // The completion dialog appears only in the interactive mode. The configured
                    // mode finishes without prompting.
                    if (string.IsNullOrEmpty(_userName))
                    {
                        MessageBox.Show("Complete.");
                    }

                    // Recording the result is best effort. Any failure while building or writing
                    // the CSV line is swallowed, so it can't turn a completed upgrade into an
                    // error.
                    try
                    {
                        string latastVersion = curVersion.ToString();
                        // The manager DLL's version is read again after UpdateServer, so the
                        // record holds both the version before the run and the version now
                        // installed.
                        string latastServerVersion = new Version(FileVersionInfo.GetVersionInfo(_installDir.Trim() + "\\ConMasManager\\bin\\ConMasManager.dll").ProductVersion).ToString();
                        // The CSV line holds the user name, the old version, the new version and
                        // then GetVersionXml's result. In the interactive mode _userName is empty,
                        // so the line starts with a comma.
                        WriteCsv(_userName + "," + latastVersion + "," + latastServerVersion + "," + GetVersionXml());
                    }
                    catch
                    {

                    }
                    
                    // On success, Close followed by Dispose ends the form once the upgrade and its
                    // record are done.
                    Close();
                    this.Dispose();
                }
                else
                {
                    Close();
                    this.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the log and shown in full before being rethrown, so the
                // caller still receives the failure.
                WriteLog(ex.ToString());
                MessageBox.Show(ex.ToString());
                throw ex;
            }
            finally
            {
                // The finally block re-enables both panels on every exit, whether by early return,
                // completion or exception.
                userPanel.Enabled = true;
                panelButtons.Enabled = true;
            }
        }
    }
}

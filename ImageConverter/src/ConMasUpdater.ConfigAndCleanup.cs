/*
 * Upgrades an installed ConMas site in place by editing its XML config files and removing stale
 * files. Every method first picks a root: the trimmed install-folder text box when _userName is
 * empty, otherwise the cloudPath app setting with the user name filled into its {0} placeholder.
 * Config edits reload the file with LINQ to XML, add or change an element only when a presence
 * check finds it missing, and save the whole file back. Most config methods log failures through
 * WriteLog and rethrow. UpdateAppConfigMVC5 replaces all runtime children, so redirects that
 * AddConfigToRuntime adds to the same file survive only if AddConfigToRuntime runs later.
 */
namespace ImageConverter
{
    using System;
    using System.Xml.Linq;
    using System.Linq;
    using System.IO;
    using System.Data;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Windows.Forms;
    using Devart.Data.PostgreSql;

    /// <summary>
    /// ConMasのインストールモードからのアップデートを管理するクラス
    /// </summary>
    public partial class ConMasUpdater : System.Windows.Forms.Form
    {
        /// <summary>
        /// configバージョン10200のアプデート
        /// </summary>
        private void UpdateAppConfig10200()
        {
            // Reads ConMasWeb's Web.config and adds the entityFramework section declaration and
            // the Npgsql provider blocks when each is absent, then saves. Once all three exist, a
            // rerun changes nothing.
            try
            {
                string configAppPath = string.Empty;
                // With no user name the site is local and the path hangs off the install-folder
                // text box. Otherwise cloudPath is formatted with the user name: a cloudPath of
                // C:\Sites\{0} and user abc give C:\Sites\abc\ConMasWeb\Web.config.
                if (string.IsNullOrEmpty(this._userName))
                {
                    configAppPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasWeb\Web.config");
                }
                else
                {
                    configAppPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasWeb\Web.config", this._userName);
                }

                // XDocument型に読み込み
                XElement xml = XElement.Load(configAppPath);

                // Counts the section entries already named entityFramework. configSections must
                // exist and every section needs a name attribute, or this throws before anything
                // is written.
                int section = xml.Element("configSections").Elements("section").Where(child => child.Attribute("name").Value == "entityFramework").Count();
                if (section == 0)
                {
                    // The declaration lets the configuration system accept the entityFramework
                    // element added below. It is appended as the last section.
                    xml.Element("configSections").Add(new XElement("section",
                        new XAttribute("name", "entityFramework"),
                        new XAttribute("type", "System.Data.Entity.Internal.ConfigFile.EntityFrameworkSection, EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"),
                        new XAttribute("requirePermission", "false")));
                }

                // Each block is checked separately, so a file that already declares the section
                // but has no entityFramework element still gets the element, and the other way
                // round.
                if (xml.Element("entityFramework") == null)
                {
                    XElement entityFramework = new XElement("entityFramework");
                    entityFramework.Add(new XElement("defaultConnectionFactory",
                        new XAttribute("type", "Npgsql.NpgsqlServices, Npgsql.EntityFramework")));
                    entityFramework.Add(new XElement("providers", new XElement("provider",
                        new XAttribute("invariantName", "Npgsql"),
                        new XAttribute("type", "Npgsql.NpgsqlServices, Npgsql.EntityFramework"))));
               
                    // New top-level blocks go to the end of the root element. An existing
                    // entityFramework element, even an incomplete one, is left untouched.
                    xml.Add(entityFramework);
                }

                if (xml.Element("system.data") == null)
                {
                    XElement systemData = new XElement("system.data");
                    // Registers the Npgsql factory under the invariant name Npgsql, the same name
                    // the entityFramework provider above uses.
                    systemData.Add(new XElement("DbProviderFactories", new XElement("add",
                        new XAttribute("name", "Npgsql Data Provider"),
                        new XAttribute("invariant", "Npgsql"),
                        new XAttribute("support", "FF"),
                        new XAttribute("description", ".Net Framework Data Provider for Postgresql"),
                        new XAttribute("type", "Npgsql.NpgsqlFactory, Npgsql"))));

                    xml.Add(systemData);
                }

                // ファイル作成
                xml.Save(configAppPath);
            }
            catch (Exception ex)
            {
                // Any load, parse or save failure reaches the caller without being logged, unlike
                // in the later config methods.
                throw ex;
            }
        }

        /// <summary>
        /// configバージョン10400バージョンの場合以下の内容に再作成する
        /// </summary>
        private void UpdateAppConfigLocation()
        {
            // Loads ConMasWeb's Web.config and, when no location targets Rests/FollowLogin.aspx,
            // appends one that denies anonymous users. The file is saved either way.
            try
            {
                string configAppPath = string.Empty;
                if (string.IsNullOrEmpty(this._userName))
                {
                    configAppPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasWeb\Web.config");
                }
                else
                {
                    configAppPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasWeb\Web.config", this._userName);
                }

                // XDocument型に読み込み
                XElement xml = XElement.Load(configAppPath);


                // This checks for a location element for FollowLogin.aspx. Location elements for
                // other paths do not stop the FollowLogin rule from being added.
                if (!xml.Elements("location").Any(child => (string)child.Attribute("path") == "Rests/FollowLogin.aspx"))
                {
                    // allowOverride="false" stops nested configuration files from overriding this
                    // location's settings.
                    xml.Add(new XElement("location",
                        new XAttribute("allowOverride", "false"),
                        new XAttribute("path", "Rests/FollowLogin.aspx")));

                    // Add appends at the end and Elements returns document order, so Last() is the
                    // location just added. The three steps build
                    // location/system.web/authorization/deny.
                    xml.Elements("location").Last().Add(new XElement("system.web"));
                    xml.Elements("location").Last().Element("system.web").Add(new XElement("authorization"));
                    // users="?" denies anonymous users, so the page needs a signed-in user.
                    xml.Elements("location").Last().Element("system.web").Element("authorization").Add(new XElement("deny", 
                        new XAttribute("users", "?")));

                }

                // ファイル作成
                xml.Save(configAppPath);
            }
            catch (Exception ex)
            {
                // Logs the full exception text and then rethrows it to the caller.
                WriteLog("UpdateAppConfigLocation error " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// configバージョン10607バージョンの場合でnet461の場合以下の内容に再作成する
        /// </summary>
        private void UpdateAppConfigAuthTypeForms()
        {
            // Switches ConMasWeb's authentication mode to Forms. A file without system.web or
            // authentication is saved unchanged.
            try
            {
                string configAppPath = string.Empty;
                if (string.IsNullOrEmpty(this._userName))
                {
                    configAppPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasWeb\Web.config");
                }
                else
                {
                    configAppPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasWeb\Web.config", this._userName);
                }

                // XDocument型に読み込み
                XElement xml = XElement.Load(configAppPath);


                if (xml.Element("system.web") != null &&
                    xml.Element("system.web").Element("authentication") != null)
                {
                    // An authentication element with no mode attribute throws here. An existing
                    // Forms value is simply written again.
                    xml.Element("system.web").Element("authentication").Attribute("mode").Value = "Forms";
                }

                // ファイル作成
                xml.Save(configAppPath);
            }
            catch (Exception ex)
            {
                WriteLog("UpdateAppConfigAuthTypeForms error " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// API配下にあるクローラーログイン認証情報は外へ出さないに対する修正
        /// </summary>
        private void UpdateAppConfigLocationForConMasAPI()
        {
            // Applies the same FollowLogin location rule as for ConMasWeb, this time to
            // ConMasAPI's Web.config.
            try
            {
                string configAppPath = string.Empty;
                if (string.IsNullOrEmpty(this._userName))
                {
                    configAppPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasAPI\Web.config");
                }
                else
                {
                    configAppPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasAPI\Web.config", this._userName);
                }

                // ConMasAPI may be absent from an install, so a missing config returns with no
                // error and no save.
                if(!File.Exists(configAppPath))                
                {
                    return;
                }

                // XDocument型に読み込み
                XElement xml = XElement.Load(configAppPath);


                // Matching uses the path attribute only. A location with this path but different
                // contents counts as present and is not changed.
                if (!xml.Elements("location").Any(child => (string)child.Attribute("path") == "Rests/FollowLogin.aspx"))
                {
                    xml.Add(new XElement("location",
                        new XAttribute("allowOverride", "false"),                        
                        new XAttribute("path", "Rests/FollowLogin.aspx")));

                    xml.Elements("location").Last().Add(new XElement("system.web"));
                    xml.Elements("location").Last().Element("system.web").Add(new XElement("authorization"));
                    xml.Elements("location").Last().Element("system.web").Element("authorization").Add(new XElement("deny", 
                        new XAttribute("users", "?")));
                }

                // ファイル作成
                xml.Save(configAppPath);
            }
            catch (Exception ex)
            {
                WriteLog("UpdateAppConfigLocationForConMasAPI error " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// configバージョン10406バージョンの場合VB.NETからMVC5移行に伴う修正
        /// </summary>
        private void UpdateAppConfigMVC5()
        {
            try
            {
                string configAppPath = string.Empty;
                if (string.IsNullOrEmpty(this._userName))
                {
                    configAppPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasManager\Web.config");
                }
                else
                {
                    configAppPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasManager\Web.config", this._userName);
                }

                // XDocument型に読み込み
                XElement xml = XElement.Load(configAppPath);

                // appSettings must exist and every add element must carry a key, or this throws.
                var app = xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "webpages:Version");
                if (app.Count() > 0)
                {
                    // Only the first matching add is changed. If there are duplicates, the others
                    // keep their old value.
                    xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "webpages:Version").First().Attribute("value").Value = "3.0.0.0";
                }

                if (xml.Element("runtime") != null)
                {
                    // Every child of runtime, including any existing assemblyBinding, is dropped
                    // before the replacement is added. A file without runtime gets no runtime
                    // block from this method.
                    xml.Element("runtime").Elements().Remove();
                    // mvc5add.xml is a relative path, so it resolves against the process's current
                    // directory. The children of its root element are added, not the root itself.
                    xml.Element("runtime").Add(XElement.Load("mvc5add.xml").Elements());
                }

                xml.Save(configAppPath);
            }
            catch (Exception ex)
            {
                WriteLog("UpdateAppConfigMVC5 error " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Web.configのruntimeにアセンブリバインドを追記する
        /// runtimeがない場合はassemblyBinding.xmlの内容で追加し、
        /// Newtonsoft.Json／Google.Apis／Google.Apis.Core／BouncyCastle.Cryptoのリダイレクトがない場合は追記する
        /// </summary>
        /// <param name="WebOrAPI">アップデート対象ディレクトリ</param>
        private void AddConfigToRuntime(string WebOrAPI)
        {
            // WebOrAPI is spliced into the folder name, so "Web" targets ConMasWeb\Web.config and
            // "API" targets ConMasAPI\Web.config.
            try
            {
                string configAppPath = string.Empty;
                if (string.IsNullOrEmpty(this._userName))
                {
                    configAppPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMas" + WebOrAPI + @"\Web.config");
                }
                else
                {
                    configAppPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMas" + WebOrAPI + @"\Web.config", this._userName);
                }

                // ConMasAPI may not be installed, so a missing API config is skipped.
                if (WebOrAPI == "API" && !File.Exists(configAppPath))
                {
                    return;
                }

                // XDocument型に読み込み
                XElement xml = XElement.Load(configAppPath);

                // A file with no runtime gets one filled from the root's children in
                // assemblyBinding.xml, resolved against the current directory. The redirect checks
                // below then also run on that new content. A missing non-API config has already
                // thrown at Load and gone to the catch.
                if(xml.Element("runtime") == null)
                {
                    WriteLog(string.Format("ConMas{0} add runtime", WebOrAPI));
                    xml.Add(new XElement("runtime"));
                    xml.Element("runtime").Add(XElement.Load("assemblyBinding.xml").Elements());
                }

                WriteLog("dependentAssemblyGoogleAPI start");
                //名前空間の問題で回避できないので、XNameを直接生成する
                var ns = (XNamespace)"urn:schemas-microsoft-com:asm.v1";
                // Descendants searches the whole file and First takes the earliest match in
                // document order. With no assemblyBinding in this namespace, no redirects are
                // added, yet the file is still saved.
                if (xml.Descendants(ns + "assemblyBinding").Any())
                {
                    var assemblyBinding = xml.Descendants(ns + "assemblyBinding").First();
                    
                    // Newtonsoft.Json
                    int dependentAssemblyJson = assemblyBinding.Elements(ns + "dependentAssembly").Elements(ns + "assemblyIdentity").Where(child => child.Attribute("name").Value.ToUpper() == "NEWTONSOFT.JSON").Count();
                    if (dependentAssemblyJson == 0)
                    {
                        // Built in no namespace and renamed into ns below before it is attached to
                        // assemblyBinding.
                        var dependentAssembly = new XElement("dependentAssembly");
                        dependentAssembly.Add(new XElement("assemblyIdentity", 
                            new XAttribute("name", "Newtonsoft.Json"),
                            new XAttribute("publicKeyToken", "30ad4fe6b2a6aeed"),
                            new XAttribute("culture", "neutral")));
                        dependentAssembly.Add(new XElement("bindingRedirect", 
                            new XAttribute("oldVersion", "0.0.0.0-12.0.0.0"),
                            new XAttribute("newVersion", "12.0.0.0")));

                        // Binding elements count only in the asm.v1 namespace. Left in no
                        // namespace under a namespaced parent, they would be written with xmlns=""
                        // and sit outside it, so the element and both children are renamed.
                        dependentAssembly.Name = ns + dependentAssembly.Name.LocalName;
                        dependentAssembly.Element("assemblyIdentity").Name = ns + dependentAssembly.Element("assemblyIdentity").Name.LocalName;
                        dependentAssembly.Element("bindingRedirect").Name = ns + dependentAssembly.Element("bindingRedirect").Name.LocalName;

                        // Appended after any existing dependentAssembly entries.
                        assemblyBinding.Add(dependentAssembly);
                    }

                    // Google.Apis
                    int dependentAssemblyGoogleApis = assemblyBinding.Elements(ns + "dependentAssembly").Elements(ns + "assemblyIdentity").Where(child => child.Attribute("name").Value.ToUpper() == "GOOGLE.APIS").Count();
                    if (dependentAssemblyGoogleApis == 0)
                    {
                        var dependentAssembly = new XElement("dependentAssembly");
                        dependentAssembly.Add(new XElement("assemblyIdentity", 
                            new XAttribute("name", "Google.Apis"),
                            new XAttribute("publicKeyToken", "4b01fa6e34db77ab"),
                            new XAttribute("culture", "neutral")));
                        dependentAssembly.Add(new XElement("bindingRedirect", 
                            new XAttribute("oldVersion", "0.0.0.0-1.49.0.0"),
                            new XAttribute("newVersion", "1.49.0.0")));

                        dependentAssembly.Name = ns + dependentAssembly.Name.LocalName;
                        dependentAssembly.Element("assemblyIdentity").Name = ns + dependentAssembly.Element("assemblyIdentity").Name.LocalName;
                        dependentAssembly.Element("bindingRedirect").Name = ns + dependentAssembly.Element("bindingRedirect").Name.LocalName;

                        assemblyBinding.Add(dependentAssembly);
                    }

                    // Google.Apis.Core
                    int dependentAssemblyGoogleApisCore = assemblyBinding.Elements(ns + "dependentAssembly").Elements(ns + "assemblyIdentity").Where(child => child.Attribute("name").Value.ToUpper() == "GOOGLE.APIS.CORE").Count();
                    if (dependentAssemblyGoogleApisCore == 0)
                    {
                        var dependentAssembly = new XElement("dependentAssembly");
                        dependentAssembly.Add(new XElement("assemblyIdentity", 
                            new XAttribute("name", "Google.Apis.Core"),
                            new XAttribute("publicKeyToken", "4b01fa6e34db77ab"),
                            new XAttribute("culture", "neutral")));
                        dependentAssembly.Add(new XElement("bindingRedirect", 
                            new XAttribute("oldVersion", "0.0.0.0-1.49.0.0"),
                            new XAttribute("newVersion", "1.49.0.0")));

                        dependentAssembly.Name = ns + dependentAssembly.Name.LocalName;
                        dependentAssembly.Element("assemblyIdentity").Name = ns + dependentAssembly.Element("assemblyIdentity").Name.LocalName;
                        dependentAssembly.Element("bindingRedirect").Name = ns + dependentAssembly.Element("bindingRedirect").Name.LocalName;

                        assemblyBinding.Add(dependentAssembly);
                    }

                    // BouncyCastle.Crypto
                    int dependentAssemblyBouncyCastle = assemblyBinding.Elements(ns + "dependentAssembly").Elements(ns + "assemblyIdentity").Where(child => child.Attribute("name").Value.ToUpper() == "BOUNCYCASTLE.CRYPTO").Count();
                    if (dependentAssemblyBouncyCastle == 0)
                    {
                        var dependentAssembly = new XElement("dependentAssembly");
                        dependentAssembly.Add(new XElement("assemblyIdentity", 
                            new XAttribute("name", "BouncyCastle.Crypto"),
                            new XAttribute("publicKeyToken", "0E99375E54769942"),
                            new XAttribute("culture", "neutral")));
                        dependentAssembly.Add(new XElement("bindingRedirect", 
                            new XAttribute("oldVersion", "0.0.0.0-1.9.0.0"),
                            new XAttribute("newVersion", "1.9.0.0")));

                        dependentAssembly.Name = ns + dependentAssembly.Name.LocalName;
                        dependentAssembly.Element("assemblyIdentity").Name = ns + dependentAssembly.Element("assemblyIdentity").Name.LocalName;
                        dependentAssembly.Element("bindingRedirect").Name = ns + dependentAssembly.Element("bindingRedirect").Name.LocalName;

                        assemblyBinding.Add(dependentAssembly);
                    }
                }

                WriteLog("dependentAssembly end");

                // The file is saved even when no element changed.
                xml.Save(configAppPath);
            }
            catch (Exception ex)
            {
                WriteLog("AddConfigToRuntime error " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// APIのAPIExecuteTypeを1に変更
        /// </summary>
        private void AddAPIConfigAppSettings()
        {
            // Forces APIExecuteType to "1" in ConMasAPI's appSettings and adds the key when it is
            // absent. A missing file or a missing appSettings returns without saving.
            try
            {
                string configAppPath = string.Empty;
                if (string.IsNullOrEmpty(this._userName))
                {
                    configAppPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasAPI\Web.config");
                }
                else
                {
                    configAppPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasAPI\Web.config", this._userName);
                }

                if(!File.Exists(configAppPath))
                {
                    return;
                }

                // XDocument型に読み込み
                XElement xml = XElement.Load(configAppPath);

                if(xml.Element("appSettings") == null)
                {
                    return;
                }
                    
                // Every add element in appSettings must carry a key attribute, or this throws.
                int appSettingsApiExecuteType = xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "APIExecuteType").Count();
                
                if (appSettingsApiExecuteType == 0)
                {
                    var xmlAdd = new XElement("add", 
                        new XAttribute("key", "APIExecuteType"),
                        new XAttribute("value", "1"));

                    xml.Element("appSettings").Add(xmlAdd);
                }
                else
                {
                    // With duplicate keys, only the first is set to "1".
                    xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "APIExecuteType").First().Attribute("value").Value = "1";
                }

                // ファイル作成
                xml.Save(configAppPath);
            }
            catch (Exception ex)
            {
                WriteLog("AddAPIConfigAppSettings error " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// 各対象の追加
        /// </summary>
        /// <param name="configPath">ファイルパス</param>
        private void SetCookieSecure(string configPath)
        {
            // Has no catch of its own, so load and save errors go to the caller's handler.
            // appSettings must exist, or this throws.
            var xml = XElement.Load(configPath);
            int cookieSecurity = xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "CookieSecure").Count();
            var appSettings = xml.Element("appSettings");

            // Adds CookieSecure=false only when the key is absent. An existing value, true or
            // false, is kept, so reruns leave it alone.
            if (cookieSecurity == 0)
            {
                appSettings.Add(new XElement("add", 
                        new XAttribute("key", "CookieSecure"),
                        new XAttribute("value", "false")));
            }
            
            // Saved even when the key was already there.
            xml.Save(configPath);
        }

        /// <summary>
        /// Cookieセキュア属性の付与
        /// </summary>
        private void UpdateAppConfigSecureCookie()
        {
            try
            {
                string configWebPath = string.Empty;
                string configManagerPath = string.Empty;
                string configApiPath = string.Empty;

                // Builds all three paths up front from the same local or cloud root.
                if (string.IsNullOrEmpty(this._userName))
                {
                    configWebPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasWeb\Web.config");
                    configManagerPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasManager\Web.config");
                    configApiPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasAPI\Web.config");
                }
                else
                {
                    configWebPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasWeb\Web.config", this._userName);
                    configManagerPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasManager\Web.config", this._userName);
                    configApiPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasAPI\Web.config", this._userName);
                }

                // The files are processed one by one with no rollback. If a later file fails, the
                // earlier ones stay changed. As in the other methods, a missing API config is
                // skipped.
                SetCookieSecure(configWebPath);
                SetCookieSecure(configManagerPath);
                if (File.Exists(configApiPath))
                {
                    SetCookieSecure(configApiPath);
                }
            }
            catch (Exception ex)
            {
                WriteLog("UpdateAppConfigSecureCookie error " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// 設定ファイルの修正
        /// </summary>
        private void UpdateSettingsFiles()
        {
            try
            {
                // Only cloud sites get this change. A local install returns before the progress
                // bar is touched.
                if (string.IsNullOrEmpty(this._userName))
                {
                    return;
                }

                // Resets the progress display and sizes it for one step, which is shown in
                // totalLabel.
                this.InitProgress();
                this.progressBar1.Maximum = 1;
                this.totalLabel.Text = this.progressBar1.Maximum.ToString();
                this.totalLabel.Update();

                string targetPath = string.Empty;

                // Past the early return _userName is non-empty, so the cloud Mail.xml path is the
                // one used.
                if (string.IsNullOrEmpty(this._userName))
                {
                    targetPath = Path.Combine(this.installFolderText.Text.Trim(), @"SettingFiles\\xml\\Mail.xml");
                }
                else
                {
                    targetPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\SettingFiles\xml\Mail.xml", this._userName);
                }

                // XDocument型に読み込み
                XElement xml = XElement.Load(targetPath);
                //  managerRootの値を再定義
                xml.Element("managerRoot").Value = "http://{0}/ConMasManager[XXX]".Replace("[XXX]", this._userName);
                xml.Save(targetPath);
                
                // One step fills the bar, and DoEvents lets the form process pending paint
                // messages so the labels show.
                this.progressBar1.Value += 1;
                this.countLabel.Text = this.progressBar1.Value.ToString();
                this.countLabel.Update();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                // Failures reach the caller without being logged.
                throw ex;
            }
        }

        /// <summary>
        /// 指定のフォントファイルを削除する
        /// 以下のリストから、共通フォント設定に登録されているフォントを差し引いてそれを削除する
        /// 削除対象のフォント ('HGRGE.TTC','HGRGM.TTC','HGRGY.TTC','HGRKK.TTC','HGRMB.TTC','HGRME.TTC','HGRPP1.TTC','HGRPRE.TTC','HGRSGU.TTC','HGRSKP.TTF','HGRSMP.TTF','meiryo.ttc','meiryob.ttc','msgothic.ttc','msmincho.ttc')
        /// </summary>
        private void DeleteFontFile()
        {
            // Progress is sized for one step, taken at the end whether or not any font was
            // deleted.
            this.InitProgress();
            this.progressBar1.Maximum = 1;
            this.totalLabel.Text = this.progressBar1.Maximum.ToString();
            this.totalLabel.Update();

            string targetPath = string.Empty;

            if (string.IsNullOrEmpty(this._userName))
            {
                targetPath = Path.Combine(this.installFolderText.Text.Trim(), @"SettingFiles\\xml\\fonts");
            }
            else
            {
                targetPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\SettingFiles\xml\fonts", this._userName);
            }


            // Candidate files, later compared with file names in the fonts folder using an exact,
            // case-sensitive match.
            List<string> delFonts = new List<string>()
                {"HGRGE.TTC"
                ,"HGRGM.TTC"
                ,"HGRGY.TTC"
                ,"HGRKK.TTC"
                ,"HGRMB.TTC"
                ,"HGRME.TTC"
                ,"HGRPP1.TTC"
                ,"HGRPRE.TTC"
                ,"HGRSGU.TTC"
                ,"HGRSKP.TTF"
                ,"HGRSMP.TTF"
                ,"meiryo.ttc"
                ,"meiryob.ttc"
                ,"msgothic.ttc"
                ,"msmincho.ttc"};

            // GetMstCommonFontSetting supplies the fonts still configured, and only column 0 of
            // each row is read.
            using (DataTable dt = GetMstCommonFontSetting())
            {
                // An empty table keeps all 15 names, so every listed file that is present gets
                // deleted.
                if (dt.Rows.Count > 0)
                {
                    List<string> removeFonts = new List<string>();
                    foreach (string delFont in delFonts)
                    {
                        // Case-insensitive substring test: a row value of "C:\Fonts\MSGOTHIC.TTC"
                        // keeps msgothic.ttc. Any value that merely contains a name also protects
                        // that name.
                        if (dt.Rows.OfType<DataRow>().Where(child => child[0].ToString().ToUpper().IndexOf(delFont.ToUpper()) > -1).Count() > 0)
                        {
                            removeFonts.Add(delFont);
                        }
                    }

                    // Names are removed after the scan, because changing delFonts inside its own
                    // foreach would throw.
                    foreach (string removeFont in removeFonts)
                    {
                        delFonts.Remove(removeFont);
                    }
                }
            }

            // A missing fonts folder means nothing is deleted, but the progress step still runs.
            if (Directory.Exists(targetPath))
            {
                // Only top-level files are checked, and subfolders are left alone.
                foreach (string file in Directory.GetFiles(targetPath))
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);

                    // Exact, case-sensitive match on the file name: MSGOTHIC.TTC on disk does not
                    // match msgothic.ttc and is kept. A failed delete throws out of the method.
                    if (delFonts.Exists(child => child == fileInfo.Name))
                    {
                        File.Delete(file);
                    }
                }
            }

            this.progressBar1.Value += 1;
            this.countLabel.Text = this.progressBar1.Value.ToString();
            this.countLabel.Update();
            Application.DoEvents();
        }

        /// <summary>
        /// tempのディレクトリを削除する
        /// </summary>
        private void RemoveTemporaryDirectory()
        {
            // Empties the temp folder but keeps the folder itself.
            string targetPath = string.Empty;
            if (string.IsNullOrEmpty(this._userName))
            {
                targetPath = Path.Combine(this.installFolderText.Text.Trim(), @"SettingFiles\\xml\\temp");
            }
            else
            {
                targetPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\SettingFiles\xml\temp", this._userName);
            }

            if (Directory.Exists(targetPath))
            {
                // Subfolders go first, each deleted recursively with its contents.
                foreach (string directory in Directory.GetDirectories(targetPath))
                {
                    // Each delete is tried alone and any failure is ignored, so one locked item
                    // does not stop the rest.
                    try
                    {
                        Directory.Delete(directory, true);
                    }
                    catch
                    {
                    }
                }

                // Then the loose files left at the top level are deleted.
                foreach (string file in Directory.GetFiles(targetPath))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// en-USのフォルダを削除する
        /// </summary>
        private void RemoveEnUSDirectory()
        {
            // Removes the ConMasManager bin\en-US folder and everything in it.
            WriteLog("RemoveEnUSDirectory start");

            string targetPath = string.Empty;
            if (string.IsNullOrEmpty(this._userName))
            {
                targetPath = Path.Combine(this.installFolderText.Text.Trim(), @"ConMasManager\\bin\\en-US");
            }
            else
            {
                targetPath = string.Format(ConfigurationManager.AppSettings["cloudPath"] + @"\ConMasManager\bin\en-US", this._userName);
            }

            // A missing folder is skipped. A failed delete is not caught, so it throws past the
            // closing log line.
            if (Directory.Exists(targetPath))
            {
                Directory.Delete(targetPath, true);
            }

            WriteLog("RemoveEnUSDirectory end");
        }
    }
}

/*
 * Rewrites two web applications' Web.config files in place with LINQ to XML and shows each
 * method's run as a one-step progress bar in the form. Each method picks the file location the
 * same way: an empty _userName means the install folder typed in installFolderText, otherwise the
 * cloudPath app setting formatted with the user name. UpdateManagerConfig raises the request-size
 * limits and adds missing assembly, binding-redirect, appSettings and location entries to the
 * manager file, then raises the same limits in the web file. UpdateAppConfig copies version
 * strings from a local version.xml into the web file's appSettings. Edits live only in memory
 * until Save, and any exception is rethrown to the caller.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using Microsoft.Win32;
using Devart.Data.PostgreSql;
using System.Data.SqlClient;

namespace ImageConverter
{
    public partial class ConMasUpdater : Form
    {
        /// <summary>
        /// ManagerのWeb.configを更新
        /// </summary>
        private void UpdateManagerConfig()
        {
            // Any exception from loading, editing or saving either file is caught and rethrown, so
            // the caller decides how to report it.
            try
            {
                // The whole method counts as one progress step, so the maximum is 1 and the
                // counter is raised only after both files are saved.
                this.InitProgress();
                this.progressBar1.Maximum = 1;
                this.totalLabel.Text = this.progressBar1.Maximum.ToString();
                this.totalLabel.Update();

                string replaceFilePath = string.Empty;
                // An empty or null user name selects a local install under the folder typed in the
                // form; otherwise the file sits in a per-user cloud location.
                if( string.IsNullOrEmpty(this._userName) )
                {
                    replaceFilePath = Path.Combine( this.installFolderText.Text.Trim(), "ConMasManager\\Web.config" );
                }
                else
                {
                    // The fixed suffix is appended to the cloudPath setting before formatting, so
                    // the setting itself must hold the {0} slot for the user name. For example, a
                    // setting of "D:\cloud\{0}" and user "abc" give
                    // "D:\cloud\abc\ConMasManager\Web.config".
                    replaceFilePath = string.Format( ConfigurationManager.AppSettings["cloudPath"] + "\\ConMasManager\\Web.config", _userName );
                }
                
                // The loaded root is the configuration element, and every Element lookup below
                // searches only its direct children.
                XElement xml = XElement.Load( replaceFilePath );

                // Each missing level of system.web/httpRuntime is created in turn, so the
                // attribute write below always finds a parent, whatever the file held before.
                if ( xml.Element("system.web" ) == null )
                {
                    xml.Add( new XElement( "system.web" ) );
                }
                if( xml.Element( "system.web" ).Element("httpRuntime") == null )
                {
                    xml.Element("system.web").Add( new XElement( "httpRuntime") );
                }
                // The attribute is created empty only so it exists; the next statement overwrites
                // any old or new value unconditionally.
                if( xml.Element( "system.web" ).Element( "httpRuntime" ).Attribute( "maxRequestLength" ) == null )
                {
                    xml.Element( "system.web" ).Element( "httpRuntime" ).Add( new XAttribute( "maxRequestLength", string.Empty ) );
                }
                // ASP.NET reads maxRequestLength in kilobytes, while IIS reads
                // maxAllowedContentLength below in bytes, which is why the two values differ in
                // scale.
                xml.Element( "system.web" ).Element( "httpRuntime" ).Attribute( "maxRequestLength" ).Value = "1000000";

                // The same create-if-missing chain builds
                // system.webServer/security/requestFiltering/requestLimits level by level before
                // the byte limit is set.
                if (xml.Element("system.webServer") == null)
                {
                    xml.Add(new XElement("system.webServer"));
                }
                if( xml.Element( "system.webServer" ).Element( "security" ) == null )
                {
                    xml.Element("system.webServer").Add(new XElement("security"));
                }
                if (xml.Element( "system.webServer" ).Element("security").Element("requestFiltering") == null)
                {
                    xml.Element( "system.webServer" ).Element("security").Add(new XElement("requestFiltering"));
                }
                if (xml.Element( "system.webServer" ).Element("security").Element("requestFiltering").Element("requestLimits") == null)
                {
                    xml.Element( "system.webServer" ).Element("security").Element("requestFiltering").Add(new XElement("requestLimits"));
                }
                if( xml.Element( "system.webServer" ).Element("security").Element("requestFiltering").Element("requestLimits").Attribute("maxAllowedContentLength") == null )
                {
                    xml.Element( "system.webServer" ).Element( "security" ).Element( "requestFiltering" ).Element( "requestLimits" ).Add( new XAttribute( "maxAllowedContentLength", string.Empty ) );
                }
                xml.Element( "system.webServer" ).Element( "security" ).Element( "requestFiltering" ).Element( "requestLimits" ).Attribute("maxAllowedContentLength").Value = "1000000000";
                WriteLog("add assembly=System.Runtime start");
                // The reference is added only when compilation/assemblies already holds at least
                // one add element. A file with no compilation section, or with an empty assemblies
                // list, is left without it.
                if( xml.Element( "system.web" ) != null && xml.Element("system.web").Element( "compilation" ) != null && xml.Element("system.web").Element( "compilation" ).Element( "assemblies" ) != null && xml.Element("system.web").Element("compilation").Element("assemblies").Element("add") != null )
                {
                    // Matching is case-insensitive and by prefix, so any existing add whose
                    // assembly starts with System.Runtime, with any version, counts as present.
                    // Every add element here is read through its assembly attribute, so each one
                    // is expected to carry it.
                    if( xml.Element( "system.web" ).Element( "compilation" ).Element( "assemblies" ).Elements( "add" ).Where( child => (child.Attribute("assembly").Value.ToUpper().IndexOf("SYSTEM.RUNTIME") == 0) ).Count() == 0 )
                    {
                        xml.Element( "system.web" ).Element( "compilation" ).Element( "assemblies" ).Add( new XElement( "add", new XAttribute( "assembly", "System.Runtime, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" ) ) );
                    }
                }
                WriteLog( "add assembly=System.Runtime end" );

                WriteLog("dependentAssembly start");
                // Binding elements live in this XML namespace, so every lookup below must qualify
                // names with it or it would find nothing.
                XNamespace asmv1 = "urn:schemas-microsoft-com:asm.v1";
                // Without any assemblyBinding element the whole redirect block is skipped; none is
                // created.
                if ( xml.Descendants( asmv1 + "assemblyBinding").Any() )
                {
                    // Only the first assemblyBinding found anywhere in the file receives new
                    // entries.
                    XElement dependentAssemblies = xml.Descendants(asmv1 + "assemblyBinding").First();
                    // The check is a case-insensitive exact match on the assemblyIdentity name,
                    // and each identity read here must have a name attribute. An existing entry is
                    // kept as it is, even if its redirect range differs.
                    if( dependentAssemblies.Elements(asmv1 + "dependentAssembly").Elements( asmv1 + "assemblyIdentity" ).Where(child => child.Attribute("name").Value.ToUpper() == "NEWTONSOFT.JSON").Count() == 0 )
                    {
                        // The element is built with plain names first; the renames below move it
                        // and both children into the asm.v1 namespace.
                        XElement newtonsoftJsonAssemblyBinding = new XElement("dependentAssembly");
                        newtonsoftJsonAssemblyBinding.Add( new XElement( "assemblyIdentity",
                            new XAttribute( "name", "Newtonsoft.Json" ),
                            new XAttribute( "publicKeyToken", "30ad4fe6b2a6aeed" ),
                            new XAttribute( "culture", "neutral" ) ) );
                        newtonsoftJsonAssemblyBinding.Add( new XElement( "bindingRedirect",
                            new XAttribute( "oldVersion", "0.0.0.0-12.0.0.0" ),
                            new XAttribute( "newVersion", "12.0.0.0" ) ) );
                        // Without the renames the new elements would stay outside the asm.v1
                        // namespace. The qualified check above would then never see them, and
                        // every run would append another copy.
                        newtonsoftJsonAssemblyBinding.Name = asmv1 + newtonsoftJsonAssemblyBinding.Name.LocalName;
                        newtonsoftJsonAssemblyBinding.Element( "assemblyIdentity" ).Name = asmv1 + newtonsoftJsonAssemblyBinding.Element( "assemblyIdentity" ).Name.LocalName;
                        newtonsoftJsonAssemblyBinding.Element("bindingRedirect").Name = asmv1 + newtonsoftJsonAssemblyBinding.Element("bindingRedirect").Name.LocalName;
                        dependentAssemblies.Add(newtonsoftJsonAssemblyBinding);
                    }
                    // The same find-or-add pattern repeats for each further assembly, each with
                    // its own identity and redirect range.
                    if ( dependentAssemblies.Elements(asmv1 + "dependentAssembly").Elements( asmv1 + "assemblyIdentity" ).Where(child => child.Attribute("name").Value.ToUpper() == "GOOGLE.APIS").Count() == 0 )
                    {
                        XElement googleApisAssemblyBinding = new XElement("dependentAssembly");
                        googleApisAssemblyBinding.Add(new XElement("assemblyIdentity",
                            new XAttribute("name", "Google.Apis"),
                            new XAttribute("publicKeyToken", "4b01fa6e34db77ab"),
                            new XAttribute("culture", "neutral")));
                        googleApisAssemblyBinding.Add(new XElement("bindingRedirect",
                            new XAttribute("oldVersion", "0.0.0.0-1.49.0.0"),
                            new XAttribute("newVersion", "1.49.0.0")));
                        googleApisAssemblyBinding.Name = asmv1 + googleApisAssemblyBinding.Name.LocalName;
                        googleApisAssemblyBinding.Element("assemblyIdentity").Name = asmv1 + googleApisAssemblyBinding.Element("assemblyIdentity").Name.LocalName;
                        googleApisAssemblyBinding.Element("bindingRedirect").Name = asmv1 + googleApisAssemblyBinding.Element("bindingRedirect").Name.LocalName;
                        dependentAssemblies.Add(googleApisAssemblyBinding);
                    }
                    // This name must match exactly after upper-casing, so the entry added in the
                    // previous block does not satisfy this check.
                    if (dependentAssemblies.Elements(asmv1 + "dependentAssembly").Elements(asmv1 + "assemblyIdentity").Where(child => child.Attribute("name").Value.ToUpper() == "GOOGLE.APIS.CORE").Count() == 0)
                    {
                        XElement googleApisAssemblyBinding = new XElement("dependentAssembly");
                        googleApisAssemblyBinding.Add(new XElement("assemblyIdentity",
                            new XAttribute("name", "Google.Apis.Core"),
                            new XAttribute("publicKeyToken", "4b01fa6e34db77ab"),
                            new XAttribute("culture", "neutral")));
                        googleApisAssemblyBinding.Add(new XElement("bindingRedirect",
                            new XAttribute("oldVersion", "0.0.0.0-1.49.0.0"),
                            new XAttribute("newVersion", "1.49.0.0")));
                        googleApisAssemblyBinding.Name = asmv1 + googleApisAssemblyBinding.Name.LocalName;
                        googleApisAssemblyBinding.Element("assemblyIdentity").Name = asmv1 + googleApisAssemblyBinding.Element("assemblyIdentity").Name.LocalName;
                        googleApisAssemblyBinding.Element("bindingRedirect").Name = asmv1 + googleApisAssemblyBinding.Element("bindingRedirect").Name.LocalName;
                        dependentAssemblies.Add(googleApisAssemblyBinding);
                    }
                    // The same three-step namespace rename follows, so a later run finds this
                    // entry and skips it.
                    if (dependentAssemblies.Elements(asmv1 + "dependentAssembly").Elements(asmv1 + "assemblyIdentity").Where(child => child.Attribute("name").Value.ToUpper() == "BOUNCYCASTLE.CRYPTO").Count() == 0)
                    {
                        XElement googleApisAssemblyBinding = new XElement("dependentAssembly");
                        googleApisAssemblyBinding.Add(new XElement("assemblyIdentity",
                            new XAttribute("name", "BouncyCastle.Crypto"),
                            new XAttribute("publicKeyToken", "0E99375E54769942"),
                            new XAttribute("culture", "neutral")));
                        googleApisAssemblyBinding.Add(new XElement("bindingRedirect",
                            new XAttribute("oldVersion", "0.0.0.0-1.9.0.0"),
                            new XAttribute("newVersion", "1.9.0.0")));
                        googleApisAssemblyBinding.Name = asmv1 + googleApisAssemblyBinding.Name.LocalName;
                        googleApisAssemblyBinding.Element("assemblyIdentity").Name = asmv1 + googleApisAssemblyBinding.Element("assemblyIdentity").Name.LocalName;
                        googleApisAssemblyBinding.Element("bindingRedirect").Name = asmv1 + googleApisAssemblyBinding.Element("bindingRedirect").Name.LocalName;
                        dependentAssemblies.Add(googleApisAssemblyBinding);
                    }
                }
                // The appSettings section is read without a null check, so the file must already
                // contain one.
                WriteLog("dependentAssembly end");

                // Keys are compared case-sensitively here, unlike the upper-cased assembly names
                // above. A missing key is added with value "0"; an existing one is left untouched.
                if ( xml.Element( "appSettings" ).Elements( "add" ).Where( child => child.Attribute( "key" ).Value == "useBuddhistCalendar" ).Count() == 0 )
                {
                    WriteLog("useBuddhistCalendar add start");
                    xml.Element( "appSettings" ).Add( new XElement( "add",
                        new XAttribute( "key", "useBuddhistCalendar" ),
                        new XAttribute( "value", "0" ) ) );
                    WriteLog( "useBuddhistCalendar add end" );
                }

                // Location elements without a path attribute are skipped by the null check, not
                // treated as matches. The lookup covers only direct children of the root.
                if (xml.Elements("location").Where(child => child.Attribute("path") != null && child.Attribute("path").Value == "Standard/CloseCloudServiceNotificationDialog").Count() == 0)
                {
                    WriteLog("locaton add start");
                    // The added location lets any user, as users="*", reach that single path, and
                    // allowOverride="true" permits lower-level configuration to change it.
                    XElement locaton = new XElement("location");
                    locaton.Add(new XAttribute("allowOverride", "true"));
                    locaton.Add(new XAttribute("path", "Standard/CloseCloudServiceNotificationDialog"));
                    locaton.Add(new XElement("system.web", new XElement("authorization", new XElement("allow", new XAttribute("users", "*") ) )));
                    
                    xml.Add(locaton);
                    WriteLog("locaton add end");
                }

                // The manager file is saved before the second file is opened, so a failure on the
                // second file leaves this one already changed.
                xml.Save( replaceFilePath );

                // The second path is chosen by the same rule as the first, with only the
                // application folder differing.
                replaceFilePath = string.Empty;
                if( string.IsNullOrEmpty(this._userName) )
                {
                    replaceFilePath = Path.Combine(this.installFolderText.Text.Trim(), "ConMasWeb\\Web.config");
                }
                else
                {
                    replaceFilePath = string.Format( ConfigurationManager.AppSettings["cloudPath"] + "\\ConMasWeb\\Web.config", _userName );
                }

                // Only the upload limits are applied to this file; it gets no assembly, binding,
                // appSettings or location changes.
                xml = XElement.Load( replaceFilePath );

                if (xml.Element("system.web") == null)
                {
                    xml.Add(new XElement("system.web"));
                }
                if( xml.Element( "system.web" ).Element( "httpRuntime" ) == null )
                {
                    xml.Element( "system.web" ).Add(new XElement("httpRuntime"));
                }
                if( xml.Element( "system.web" ).Element("httpRuntime").Attribute("maxRequestLength") == null )
                {
                    xml.Element( "system.web" ).Element("httpRuntime").Add(new XAttribute("maxRequestLength", string.Empty));
                }
                xml.Element( "system.web" ).Element("httpRuntime").Attribute("maxRequestLength").Value = "1000000";

                if (xml.Element("system.webServer") == null)
                {
                    xml.Add(new XElement("system.webServer"));
                }
                if( xml.Element( "system.webServer" ).Element( "security" ) == null )
                {
                    xml.Element("system.webServer").Add(new XElement("security"));
                }
                if( xml.Element( "system.webServer" ).Element("security").Element("requestFiltering") == null )
                {
                    xml.Element( "system.webServer" ).Element("security").Add(new XElement("requestFiltering"));
                }
                if( xml.Element( "system.webServer" ).Element("security").Element("requestFiltering").Element("requestLimits") == null )
                {
                    xml.Element( "system.webServer" ).Element("security").Element("requestFiltering").Add(new XElement("requestLimits"));
                }
                if( xml.Element( "system.webServer" ).Element("security").Element("requestFiltering").Element("requestLimits").Attribute("maxAllowedContentLength") == null )
                {
                    xml.Element( "system.webServer" ).Element("security").Element("requestFiltering").Element("requestLimits").Add(new XAttribute("maxAllowedContentLength", string.Empty));
                }
                xml.Element( "system.webServer" ).Element("security").Element("requestFiltering").Element("requestLimits").Attribute("maxAllowedContentLength").Value = "1000000000";

                // Saved only after both limits are set, so a failure before this line leaves this
                // file unchanged on disk.
                xml.Save( replaceFilePath );

                // 工程数を加算
                this.progressBar1.Value += 1;
                // Update forces an immediate repaint of the label, and DoEvents lets the form
                // process queued messages during this long-running call on the UI thread.
                this.countLabel.Text = this.progressBar1.Value.ToString();
                this.countLabel.Update();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// アプリケーション構成ファイルのバージョンを更新
        /// </summary>
        private void UpdateAppConfig()
        {
            // Any exception is rethrown unchanged to the caller, as in UpdateManagerConfig.
            try
            {
                // As in UpdateManagerConfig, this method is one progress step.
                this.InitProgress();
                this.progressBar1.Maximum = 1;
                this.totalLabel.Text = this.progressBar1.Maximum.ToString();
                this.totalLabel.Update();

                string replaceFilePath = string.Empty;
                // The same user-name rule selects the web application's file, local or per-user
                // cloud.
                if( string.IsNullOrEmpty(this._userName) )
                {
                    replaceFilePath = Path.Combine(this.installFolderText.Text.Trim(), "ConMasWeb\\Web.config");
                }
                else
                {
                    replaceFilePath = string.Format( ConfigurationManager.AppSettings["cloudPath"] + "\\ConMasWeb\\Web.config", _userName );
                }

                // version.xml is a relative path, so it is resolved against the process's current
                // directory and loaded again for each value. Each of the five child elements must
                // exist or reading its Value throws.
                string versioniPad = XElement.Load( "version.xml" ).Element( "iPad" ).Value;
                string versionDesigner = XElement.Load("version.xml").Element("designer").Value;
                string versionDisplayDesigner = XElement.Load("version.xml").Element("displayDesigner").Value;
                string versionScanVersionDesigner = XElement.Load("version.xml").Element("scanVersionDesigner").Value;
                string versionEdgeOCRVersionDesigner = XElement.Load("version.xml").Element("edgeOCRVersionDesigner").Value;
                // Nothing is written unless every version value above has been read.
                XElement xml = XElement.Load( replaceFilePath );
                // VersioniPad and VersionDesigner are updated in place with no creation step, so
                // both keys must already exist; First throws otherwise.
                xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "VersioniPad").First().Attribute("value").Value = versioniPad;
                xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "VersionDesigner").First().Attribute("value").Value = versionDesigner;
                // The three newer keys are first created with an empty value when absent, so the
                // following First always finds an entry to overwrite.
                if( xml.Element( "appSettings" ).Elements( "add" ).Where( child => child.Attribute("key").Value == "VersionDisplayDesigner" ).Count() == 0 )
                {
                    xml.Element( "appSettings" ).Add( new XElement( "add", new XAttribute( "key", "VersionDisplayDesigner" ), new XAttribute( "value", "" ) ) ); 
                }
                xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "VersionDisplayDesigner").First().Attribute("value").Value = versionDisplayDesigner;
                if( xml.Element( "appSettings" ).Elements( "add" ).Where( child => child.Attribute("key").Value == "ScanVersionDesigner" ).Count() == 0 )
                {
                    xml.Element( "appSettings" ).Add( new XElement( "add", new XAttribute( "key", "ScanVersionDesigner" ), new XAttribute( "value", "" ) ) ); 
                }
                xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "ScanVersionDesigner").First().Attribute("value").Value = versionScanVersionDesigner;

                // The same create-then-assign pattern applies to EdgeOCRVersionDesigner, so the
                // final value always comes from version.xml.
                if (xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "EdgeOCRVersionDesigner").Count() == 0)
                {
                    xml.Element("appSettings").Add(new XElement("add", new XAttribute("key", "EdgeOCRVersionDesigner"), new XAttribute("value", "")));
                }
                xml.Element("appSettings").Elements("add").Where(child => child.Attribute("key").Value == "EdgeOCRVersionDesigner").First().Attribute("value").Value = versionEdgeOCRVersionDesigner;

                // A single save writes all five version values together.
                xml.Save( replaceFilePath );

                // 工程数を加算
                this.progressBar1.Value += 1;
                // The label is repainted and pending messages are processed so the count shows
                // before control returns.
                this.countLabel.Text = this.progressBar1.Value.ToString();
                this.countLabel.Update();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                // The rethrow passes failures such as a missing file, element or key back to the
                // caller.
                throw ex;
            }
        }
    }
}

/*
 * Holds the service settings: a list of watched-folder items, each with its output formats and
 * alert flags, plus server, FTP, database and mail settings, all written to and read from one
 * IniXml file. ServiceConfig.Save writes a Header section with counts and shared values, then one
 * section per item (Item0, Item1, …) and per device, each filled by that object's own Save; Load
 * reads them back by the same naming. ObservedItem and OutputTargets put their keys into one
 * shared section, and their *Text properties convert flags and lists to and from short comma or
 * semicolon separated strings. Every Load starts from the object's current values, so keys missing
 * from the file keep the constructor defaults.
 */
using LibConMas.Utility;
using LibTelmeLio.Utility;
using System;
using System.IO;
using System.Collections.Generic;

namespace LibConMas.ConMasService
{
    /// <summary>
    /// 監視ItemConfigクラス
    /// </summary>
    public class ObservedItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ObservedItem()
        {
            // These values are what Load falls back to, since it passes each current value as the
            // default for a missing key; BackupDirectory and OutputFileName stay null, and
            // Enabled, LeadTime and the alert flags stay false or zero.
            Id = -1;
            InputDirectory = "";
            OutputDirectory = "";
            Name = "";
            Filter = new List<string>();
            OutputTargets = new OutputTargets();
            MailAddresses = new List<string>();
            TextEncoding = "utf-8";
            TargetPage = "*";
            TiffAsMultiPage = false;
        }
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 入力フォルダ
        /// </summary>
        public string InputDirectory { get; set; }
        /// <summary>
        /// 出力フォルダ
        /// </summary>
        public string OutputDirectory { get; set; }
        /// <summary>
        /// バックアップフォルダ
        /// </summary>
        public string BackupDirectory { get; set; }
        /// <summary>
        /// 有効
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// 対象とするファイルの拡張名リスト
        /// </summary>
        public List<string> Filter { get; set; }
        /// <summary>
        /// 出力対象
        /// </summary>
        public OutputTargets OutputTargets { get; set; }
        /// <summary>
        /// 文字コード
        /// </summary>
        public string TextEncoding { get; set; }
        /// <summary>
        /// 対象とするページ
        /// </summary>
        public string TargetPage { get; set; }
        /// <summary>
        /// タイムアウト
        /// </summary>
        public int LeadTime { get; set; }
        /// <summary>
        /// メールアドレス
        /// </summary>
        public List<string> MailAddresses { get; set; }
        /// <summary>
        /// 依頼検知を通知する
        /// </summary>
        public bool AlertRequest { get; set; }
        /// <summary>
        /// 読取結果を通知する
        /// </summary>
        public bool AlertResult { get; set; }
        /// <summary>
        /// 読取エラーを通知する
        /// </summary>
        public bool AlertError { get; set; }
        /// <summary>
        /// ConMasXmlを受け付ける
        /// </summary>
        public bool DoAcceptConMasXml { get; set; }
        /// <summary>
        /// サブフォルダを検索する
        /// </summary>
        public bool DoSearchSubFolder { get; set; }
        /// <summary>
        /// 上書き出力する
        /// </summary>
        public bool DoOverwrite { get; set; }
        /// <summary>
        /// 固定出力ファイル名(ディレクトリを含む)
        /// </summary>
        public string OutputFileName { get; set; }
        /// <summary>
        /// データベースに登録をする
        /// </summary>
        public bool DoInsertDb { get; set; }
        /// <summary>
        /// 自動補正をする
        /// </summary>
        public bool DoAutoAlignment { get; set; }
        /// <summary>
        /// 自動補正の閾値
        /// </summary>
        public float AutoAlignmentThreshold { get; set; }
        /// <summary>
        /// TIFFファイルをマルチページとして扱う
        /// </summary>
        public bool TiffAsMultiPage { get; set; }
        /// <summary>
        /// ターゲット画像を出力
        /// </summary>
        public bool OutputTargetImage { get; set; }
        /// <summary>
        /// 対象とするファイル拡張名リストの定義式
        /// </summary>
        public string FilterText
        {
            get
            {
                // Joins with ";" so the result feeds straight back into the setter; for example
                // Filter ["tif","pdf"] gives "tif;pdf".
                return string.Join(";", Filter.ToArray());
            }
            set
            {
                // Replaces the list rather than appending to it; parts are not trimmed, so "tif;
                // pdf" stores " pdf", and an empty string leaves one empty entry.
                Filter.Clear();
                Filter.AddRange(
                    value.Split(';'));
            }
        }
        /// <summary>
        /// メールアドレスの定義式
        /// </summary>
        public string MailAddressesText
        {
            get
            {
                // Uses "," as separator, matching the setter and the MailAddresses key written by
                // Save.
                return string.Join(",", MailAddresses.ToArray());
            }
            set
            {
                // Same rules as FilterText: the list is replaced, parts keep surrounding spaces,
                // and an empty value gives one empty address.
                MailAddresses.Clear();
                MailAddresses.AddRange(
                    value.Split(','));
            }
        }
        /// <summary>
        /// 通知対象の定義式
        /// </summary>
        public string AlertText
        {
            get
            {
                // Tokens are added in the fixed order request, result, error, so with AlertRequest
                // and AlertError set the result is "request,error", and it is "" when no flag is
                // set.
                List<string> texts = new List<string> { };
                if (AlertRequest)
                {
                    texts.Add("request");
                }
                if (AlertResult)
                {
                    texts.Add("result");
                }
                if (AlertError)
                {
                    texts.Add("error");
                }
                return string.Join(",", texts.ToArray());
            }
            set
            {
                // All three flags are cleared first, so any token missing from the value turns its
                // alert off.
                AlertError = false;
                AlertRequest = false;
                AlertResult = false;
                foreach (string item in value.Split(','))
                {
                    // Matching ignores case but not spaces, and unknown tokens are skipped;
                    // "Error,REQUEST" sets AlertError and AlertRequest and leaves AlertResult
                    // false.
                    string lower = item.ToLower();
                    if (lower == "request")
                    {
                        AlertRequest = true;
                    }
                    else if (lower == "result")
                    {
                        AlertResult = true;
                    }
                    else if (lower == "error")
                    {
                        AlertError = true;
                    }
                }
            }
        }
        /// <summary>
        /// 自動補正の定義式
        /// </summary>
        public string AutoAlignmentText
        {
            get
            {
                // Disabled alignment is written as an empty string, so the threshold is not part
                // of the text.
                if (!DoAutoAlignment)
                {
                    return "";
                }
                else
                {
                    // With threshold 0.5 this gives "enabled,threshold=0.5"; the number is
                    // formatted with the current culture.
                    return string.Format("enabled,threshold={0}", AutoAlignmentThreshold);
                }
            }
            set
            {
                // Starts from disabled with a zero threshold, so a value without "enabled" keeps
                // alignment off even if it carries a threshold, and the getter then returns "".
                AutoAlignmentThreshold = 0.0f;
                DoAutoAlignment = false;
                foreach (string item in value.Split(','))
                {
                    string a = item.ToLower();
                    if (a == "enabled")
                    {
                        DoAutoAlignment = true;
                    }
                    else if (a.IndexOf("threshold=") == 0)
                    {
                        // Only a token beginning with "threshold=" reaches here; the text after
                        // that prefix goes to float.Parse, which throws on text that is not a
                        // number.
                        AutoAlignmentThreshold = float.Parse(a.Substring("threshold=".Length));
                    }
                }
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="iniXml"></param>
        /// <param name="section"></param>
        public void Save(IniXml iniXml, string section)
        {
            // Every key goes under the section the caller picks, such as "Item0" from
            // ServiceConfig.Save or "Device" from Option.
            iniXml.Put(section, "Id", Id);
            iniXml.Put(section, "Name", Name);
            iniXml.Put(section, "InputDirectory", InputDirectory);
            iniXml.Put(section, "OutputDirectory", OutputDirectory);
            iniXml.Put(section, "BackupDirectory", BackupDirectory);
            iniXml.Put(section, "Enabled", Enabled);
            // Lists are stored as one joined string, ";" for extensions and "," for addresses,
            // matching the splits in Load.
            iniXml.Put(section, "Extensions", Functions.Implode(Filter, ";"));
            iniXml.Put(section, "TextEncoding", TextEncoding);
            iniXml.Put(section, "TargetPage", TargetPage);
            iniXml.Put(section, "LeadTime", LeadTime);
            iniXml.Put(section, "AlertError", AlertError);
            iniXml.Put(section, "AlertRequest", AlertRequest);
            iniXml.Put(section, "AlertResult", AlertResult);
            iniXml.Put(section, "MailAddresses", Functions.Implode(MailAddresses, ","));
            iniXml.Put(section, "DoAcceptConMasXml", DoAcceptConMasXml);
            iniXml.Put(section, "DoSearchSubFolder", DoSearchSubFolder);
            iniXml.Put(section, "DoOverwrite", DoOverwrite);
            iniXml.Put(section, "OutputFileName", OutputFileName);
            iniXml.Put(section, "DoInsertDb", DoInsertDb);
            iniXml.Put(section, "DoAutoAlignment", DoAutoAlignment);
            // The threshold is stored under the key "AuthAlignmentThreshold"; Load reads the same
            // key, so both must change together.
            iniXml.Put(section, "AuthAlignmentThreshold", AutoAlignmentThreshold);
            iniXml.Put(section, "TiffAsMultiPage", TiffAsMultiPage);
            iniXml.Put(section, "OutputTargetImage", OutputTargetImage);
            // OutputTargets writes its four flags into this same section, so their key names must
            // not clash with the ones above.
            OutputTargets.Save(iniXml, section);
        }
        /// <summary>
        /// 読込
        /// </summary>
        /// <param name="iniXml"></param>
        /// <param name="section"></param>
        public void Load(IniXml iniXml, string section)
        {
            // Each Get passes the current value as the default, so a key missing from the section
            // leaves that property unchanged.
            Id = iniXml.Get(section, "Id", Id);
            Name = iniXml.Get(section, "Name", Name);
            InputDirectory = iniXml.Get(section, "InputDirectory", InputDirectory);
            OutputDirectory = iniXml.Get(section, "OutputDirectory", OutputDirectory);
            BackupDirectory = iniXml.Get(section, "BackupDirectory", BackupDirectory);
            Enabled = iniXml.Get(section, "Enabled", Enabled);
            Filter.Clear();
            // Extensions and MailAddresses default to an empty string, so a missing key leaves one
            // empty entry after the split.
            Filter.AddRange(iniXml.Get(section, "Extensions", "").Split(';'));
            LeadTime = iniXml.Get(section, "LeadTime", LeadTime);
            AlertError = iniXml.Get(section, "AlertError", AlertError);
            AlertRequest = iniXml.Get(section, "AlertRequest", AlertRequest);
            AlertResult = iniXml.Get(section, "AlertResult", AlertResult);
            MailAddresses.Clear();
            MailAddresses.AddRange(iniXml.Get(section, "MailAddresses", "").Split(','));
            DoAcceptConMasXml = iniXml.Get(section, "DoAcceptConMasXml", DoAcceptConMasXml);
            DoSearchSubFolder = iniXml.Get(section, "DoSearchSubFolder", DoSearchSubFolder);
            DoOverwrite = iniXml.Get(section, "DoOverwrite", DoOverwrite);
            OutputFileName = iniXml.Get(section, "OutputFileName", OutputFileName);
            DoInsertDb = iniXml.Get(section, "DoInsertDb", DoInsertDb);
            DoAutoAlignment = iniXml.Get(section, "DoAutoAlignment", DoAutoAlignment);
            AutoAlignmentThreshold = iniXml.Get(section, "AuthAlignmentThreshold", AutoAlignmentThreshold);
            TextEncoding = iniXml.Get(section, "TextEncoding", TextEncoding);
            TargetPage = iniXml.Get(section, "TargetPage", TargetPage);
            TiffAsMultiPage = iniXml.Get(section, "TiffAsMultiPage", TiffAsMultiPage);
            OutputTargetImage = iniXml.Get(section, "OutputTargetImage", OutputTargetImage);
            OutputTargets.Load(iniXml, section);
        }
        /// <summary>
        /// オプション
        /// </summary>
        public string Option
        {
            get
            {
                // Serializes this item alone: a fresh IniXml gets one section named "Device" and
                // is written to a string, which the setter parses back.
                IniXml iniXml = new IniXml();
                Save(iniXml, "Device");

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                using (StringWriter writer = new StringWriter(builder))
                {
                    iniXml.Save(writer);
                }
                return builder.ToString();
            }
            set
            {
                // Reads the same "Device" section the getter writes; keys missing from the text
                // keep the current values.
                using (StringReader reader = new StringReader(value))
                {
                    IniXml iniXml = new IniXml();
                    iniXml.Load(reader);
                    Load(iniXml, "Device");
                }
            }
        }
    }
    /// <summary>
    /// 結果出力先設定
    /// </summary>
    public class OutputTargets
    {
        /// <summary>
        /// Textを出力する
        /// </summary>
        public bool IsOutputText { get; set; }
        /// <summary>
        /// Csvを出力する要求がある
        /// </summary>
        public bool IsOutputCsv { get; set; }
        /// <summary>
        /// Xmlを出力する要求がある
        /// </summary>
        public bool IsOutputXml { get; set; }
        /// <summary>
        /// テキストが入ったPdfを出力する
        /// </summary>
        public bool IsOutputPdfWithText { get; set; }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="iniXml"></param>
        /// <param name="section"></param>
        public void Save(IniXml iniXml, string section)
        {
            // These keys share the owning ObservedItem's section.
            iniXml.Put(section, "IsOutputText", IsOutputText);
            iniXml.Put(section, "IsOutputCsv", IsOutputCsv);
            iniXml.Put(section, "IsOutputXml", IsOutputXml);
            iniXml.Put(section, "IsOutputPdfWithText", IsOutputPdfWithText);
        }
        /// <summary>
        /// 読込
        /// </summary>
        /// <param name="iniXml"></param>
        /// <param name="section"></param>
        public void Load(IniXml iniXml, string section)
        {
            IsOutputText = iniXml.Get(section, "IsOutputText", IsOutputText);
            IsOutputCsv = iniXml.Get(section, "IsOutputCsv", IsOutputCsv);
            IsOutputXml = iniXml.Get(section, "IsOutputXml", IsOutputXml);
            IsOutputPdfWithText = iniXml.Get(section, "IsOutputPdfWithText", IsOutputPdfWithText);
        }
        /// <summary>
        /// 定義式
        /// </summary>
        public string Text
        {
            get
            {
                // A comma goes only before the second and later tokens, in the fixed order text,
                // csv, xml, pdf; with IsOutputCsv and IsOutputPdfWithText set the result is
                // "csv,pdf".
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                if (IsOutputText)
                {
                    builder.Append((0 < builder.Length) ? "," : "");
                    builder.Append("text");
                }
                if (IsOutputCsv)
                {
                    builder.Append((0 < builder.Length) ? "," : "");
                    builder.Append("csv");
                }
                if (IsOutputXml)
                {
                    builder.Append((0 < builder.Length) ? "," : "");
                    builder.Append("xml");
                }
                if (IsOutputPdfWithText)
                {
                    builder.Append((0 < builder.Length) ? "," : "");
                    builder.Append("pdf");
                }
                return builder.ToString();
            }
            set
            {
                // All four flags are cleared first, then one is set per recognized token ignoring
                // case; tokens are not trimmed and unknown ones are skipped.
                IsOutputText = false;
                IsOutputCsv = false;
                IsOutputXml = false;
                IsOutputPdfWithText = false;
                foreach (string item in value.Split(','))
                {
                    string a = item.ToLower();
                    if (a == "text")
                    {
                        IsOutputText = true;
                    }
                    else if (a == "csv")
                    {
                        IsOutputCsv = true;
                    }
                    else if (a == "xml")
                    {
                        IsOutputXml = true;
                    }
                    else if (a == "pdf")
                    {
                        IsOutputPdfWithText = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// コンフィグクラス
    /// </summary>
    public class ServiceConfig
    {
        /// <summary>
        /// 既定の設定ファイル名
        /// C:/ProgramData/WELLARIX/ConMasDigitalizerService/DS.config.xml
        /// </summary>
        public static string DefaultFileName
        {
            get
            {
                // IsolatedStorageでは、管理者ユーザー,世代が異なるとTokenが異なるため、同じファイルに出力できない。
                // 従ってCommonApplicationData(非推奨の指定)を使わざるを得ない。これはProgramData/(VistaからのOSの場合) 
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELLARIX", "ConMasDigitalizerService");
                // Only builds the path; the folder itself is created by Save through
                // Directory.CreateDirectory.
                return Path.Combine(dir, "DS.config.xml");
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ServiceConfig()
        {
            // Defaults used until Load runs; Interval 30000 ms is 30 seconds and stays so if the
            // file has no Interval key.
            Items = new List<ObservedItem>();
            Devices = new List<DeviceItem>();
            MailConfig = new SendMailConfig();
            ReceiveMailConfig = new ReceiveMailConfig();
            Interval = 30000;
            DbFolder = "";
            ServerUri = new Uri("http://localhost:1/");
            ServerUserName = "";
            ServerPassword = "";
            UseConMasCloud = true;
            DefinitionFolder = "";
            FtpPath = "";
            FtpUserName = "";
            FtpPassword = "";
        }
        /// <summary>
        /// 登録先データベースのフォルダ
        /// </summary>
        public string DbFolder { get; set; }
        /// <summary>
        /// サーバURI
        /// </summary>
        public Uri ServerUri { get; set; }
        /// <summary>
        /// サーバ接続時のUSER名
        /// </summary>
        public string ServerUserName { get; set; }
        /// <summary>
        /// サーバ接続時のPW
        /// </summary>
        public string ServerPassword { get; set; }
        /// <summary>
        /// 監視インターバル[ms]
        /// </summary>
        public int Interval { get; set; }
        /// <summary>
        /// 監視作業項目
        /// </summary>
        public List<ObservedItem> Items { get; set; }
        /// <summary>
        /// 照合装置項目
        /// </summary>
        public List<DeviceItem> Devices { get; set; }
        /// <summary>
        /// 出力定義を保存するフォルダ
        /// </summary>
        public string DefinitionFolder { get; set; }
        /// <summary>
        /// ConMasクラウドを使う
        /// </summary>
        public bool UseConMasCloud { get; set; }
        /// <summary>
        /// メール送信設定
        /// </summary>
        public SendMailConfig MailConfig { get; set; }
        /// <summary>
        /// メール受信設定
        /// </summary>
        public ReceiveMailConfig ReceiveMailConfig { get; set; }
        /// <summary>
        /// FTPのパス
        /// </summary>
        public string FtpPath { get; set; }
        /// <summary>
        /// FTPユーザ名
        /// </summary>
        public string FtpUserName { get; set; }
        /// <summary>
        /// FTPパスワード
        /// </summary>
        public string FtpPassword { get; set; }
        /// <summary>
        /// 読込(ファイルに変更がある場合のみ)
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="lastModified"></param>
        /// <returns></returns>
        public bool LoadWhenModified(string fileName, ref DateTime lastModified)
        {
            // Checks that the file exists before reading its write time, using Except.True with a
            // not-found message.
            Except.True(File.Exists(fileName), typeof(Exception), "Not found : " + fileName);
            System.DateTime last = File.GetLastWriteTime(fileName);
            // Reloads only when the file is newer than lastModified, then stores the new time
            // through the ref so the next call skips an unchanged file; passing DateTime.MinValue
            // makes the first call load.
            if (0 < last.CompareTo(lastModified))
            {
                Load(fileName);
                lastModified = last;
                return true;
            }
            // Returns false and leaves lastModified untouched when the file has not changed.
            return false;
        }
        /// <summary>
        /// 読込 include：設定内のアカウント情報(User/Password)を取得するかを決める
        /// </summary>
        /// <param name="fileName"></param>
        public void Load(string fileName, bool includeAccountInformation = true)
        {
            IniXml iniXml = new IniXml();
            string section = "";
            // The result of IniXml.Load goes to Except.True with a FileNotFoundException type and
            // a message covering both a missing and a malformed file.
            Except.True(iniXml.Load(fileName), typeof(FileNotFoundException), fileName + "は存在しないか、不正に作成されています。");
            section = "Header";
            // DbFolder is read with MustGet, while the other header values fall back to defaults.
            DbFolder = iniXml.MustGet(section, "DbFolder");
            DefinitionFolder = iniXml.Get(section, "DefinitionFolder", "");
            UseConMasCloud = iniXml.Get(section, "UseConMasCloud", true);
            if (includeAccountInformation)
            {
                // With account information the server keys are read with MustGet, and the stored
                // password is decrypted with Encrypt.RunDecrypt.
                ServerUri = iniXml.MustGet<Uri>(section, "ServerUri");
                ServerUserName = iniXml.MustGet(section, "ServerUserName");
                ServerPassword = iniXml.MustGet(section, "ServerPassword");
                ServerPassword = Encrypt.RunDecrypt(ServerPassword);
            }
            else
            {
                // Without it, missing keys give a null ServerUri and empty strings, and only a
                // non-empty stored password is decrypted.
                ServerUri = iniXml.Get<Uri>(section, "ServerUri", null);
                ServerUserName = iniXml.Get(section, "ServerUserName", "");
                ServerPassword = iniXml.Get(section, "ServerPassword", "");
                if (ServerPassword != "") { ServerPassword = Encrypt.RunDecrypt(ServerPassword); }
            }
            FtpPath = iniXml.Get(section, "FtpPath", "");
            FtpUserName = iniXml.Get(section, "FtpUserName", "");
            FtpPassword = iniXml.Get(section, "FtpPassword", "");
            // Save always passes FtpPassword through Encrypt.RunEncrypt, but only a non-empty
            // stored value is decrypted here.
            if (FtpPassword != "") { FtpPassword = Encrypt.RunDecrypt(FtpPassword); }

            // 監視項目
            Items.Clear();
            section = "Header";
            // ItemsCount is read with MustGet and drives the section names: a count of 2 reads
            // Item0 and Item1, each into a fresh ObservedItem so its constructor defaults cover
            // missing keys.
            int itemCount = iniXml.MustGet<int>(section, "ItemsCount");
            for (int i = 0; i < itemCount; i++)
            {
                ObservedItem item = new ObservedItem();
                item.Load(iniXml, "Item" + i.ToString());
                Items.Add(item);
            }
            // 照合装置項目
            Devices.Clear();
            // DevicesCount defaults to 0, so a file without it loads an empty Devices list.
            itemCount = iniXml.Get<int>(section, "DevicesCount", 0);
            for (int i = 0; i < itemCount; i++)
            {
                DeviceItem item = new DeviceItem();
                item.Load(iniXml, "Device" + i.ToString());
                Devices.Add(item);
            }
            // Mail settings come from the fixed sections Mail and ReceiveMail, the same names Save
            // writes.
            MailConfig.Load(iniXml, "Mail");
            //メール受信の内容の取得
            ReceiveMailConfig.Load(iniXml, "ReceiveMail");
            section = "Header";
            // Interval is read last, with the current value as its default.
            Interval = iniXml.Get<int>(section, "Interval", Interval);
        }
        /// <summary>
        /// 保存 include：設定内のアカウント情報(User/Password)を保存するかを決める
        /// </summary>
        /// <param name="fileName"></param>
        public void Save(string fileName, bool includeAccountInformation = true)
        {
            string section;
            IniXml iniXml = new IniXml();
            section = "Header";
            // HostName records the machine that saved the file; Load does not read it back.
            iniXml.Put(section, "HostName", System.Net.Dns.GetHostName());
            iniXml.Put(section, "DbFolder", DbFolder);
            iniXml.Put(section, "DefinitionFolder", DefinitionFolder);
            iniXml.Put(section, "UseConMasCloud", UseConMasCloud);
            // When includeAccountInformation is false the three server keys are left out, so such
            // a file must be loaded with includeAccountInformation false as well, since the other
            // path reads them with MustGet.
            if (includeAccountInformation)
            {
                iniXml.Put(section, "ServerUri", ServerUri);
                iniXml.Put(section, "ServerUserName", ServerUserName);
                iniXml.Put(section, "ServerPassword", Encrypt.RunEncrypt(ServerPassword));
            }
            iniXml.Put(section, "FtpPath", FtpPath);
            iniXml.Put(section, "FtpUserName", FtpUserName);
            iniXml.Put(section, "FtpPassword", Encrypt.RunEncrypt(FtpPassword));
            section = "Header";
            // These counts tell Load how many Item and Device sections to read, so they must match
            // the loops below.
            iniXml.Put(section, "ItemsCount", Items.Count);
            iniXml.Put(section, "DevicesCount", Devices.Count);
            iniXml.Put(section, "Interval", Interval);
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].Save(iniXml, "Item" + i.ToString());
            }
            for (int i = 0; i < Devices.Count; i++)
            {
                Devices[i].Save(iniXml, "Device" + i.ToString());
            }
            MailConfig.Save(iniXml, "Mail");
            //メール受信の内容を保存
            ReceiveMailConfig.Save(iniXml, "ReceiveMail");
            // 配置先フォルダ作成
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            //署名を付けることにした
            iniXml.UseSignature=true;
            // The parent folder has just been created and UseSignature set, so the file is written
            // signed even on a first save under DefaultFileName; the result goes to Except.True
            // with a save-failed message.
            Except.True(iniXml.Save(fileName), typeof(FileNotFoundException), fileName + "の保存に失敗しました");
        }
    }
}

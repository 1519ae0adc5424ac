/*
 * Provides a terminal identifier stored as a GUID string in a hidden file under the machine-wide
 * Common Documents folder, encrypted with the Windows data protection API at machine scope. The
 * constructor builds the folder path from the language file's SettingFolder name and the
 * UserConfigDirectoryName app setting, falling back to a default. It then either decrypts an
 * existing file or generates a new GUID in memory. Save builds the same path, encrypts the current
 * or a given value, writes it as XML and marks the file hidden. Only a successful load sets
 * IsAvailable, so a newly generated GUID is neither available nor written until Save is called.
 */
using LibConMas;
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ConMasClient.Common
{
    public class TerminalIdException : Exception
    {
        public TerminalIdException() : base() { }
        public TerminalIdException(string message) : base(message) { }
        public TerminalIdException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class TerminalId
    {
        public bool IsAvailable { get; set; }
        public string Guid { get; set; }
        private static LanguageFile La = new LanguageFile();

        private readonly string terminalId = "terminalId";
        private readonly string defaultAppFolder = "ConMasDesigner";
        /// <summary>
        /// Despite the field name, this is the Common Documents folder, which is shared by all
        /// users of the machine.
        /// </summary>
        private readonly string roamingPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
        public TerminalId()
        {
            // app.configからフォルダ名を取得
            string appFolder = ConfigurationManager.AppSettings["UserConfigDirectoryName"];
            // A missing or empty setting falls back to the default folder name. Save repeats this
            // lookup, so both resolve to the same path.
            if (string.IsNullOrEmpty(appFolder))
            {
                appFolder = defaultAppFolder;
            }
            try
            {
                // 共通ドキュメントフォルダ配下のパスを取得
                string appAccessPath = Path.Combine(roamingPath, La.SettingFolder);
                // フォルダのオブジェクト（パス情報）を取得
                string settingFolder = Path.Combine(appAccessPath, appFolder);

                // 使用するフォルダが存在するかのチェック
                if (Directory.Exists(settingFolder))
                {
                    string terminalIdFile = Path.Combine(settingFolder, this.terminalId);
                    // 指定ファイルが存在するかチェック
                    if (File.Exists(terminalIdFile))
                    {
                        Load(terminalIdFile);
                    }
                    else
                    {
                        NewGuid();
                    }
                }
                else
                {
                    // The hidden flag is applied from the SettingFolder level downward, which
                    // covers the newly created app folder.
                    Directory.CreateDirectory(settingFolder);
                    SetHiddenAttributeRecursively(appAccessPath);
                    NewGuid();
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        public void NewGuid()
        {
            Guid = System.Guid.NewGuid().ToString();
        }

        private void Load(string filePath)
        {
            try
            {
                XDocument xmlDoc = XDocument.Load(filePath);
                // The file must have a Settings root with a ProtectedData child holding Base64
                // text. The null-conditional makes a wrong root report the same error as a missing
                // child.
                XElement protectedDataElement = xmlDoc.Element("Settings")?.Element("ProtectedData");

                if (protectedDataElement == null)
                {
                    throw new TerminalIdException(La.TerminalIdMessage1);
                }

                // Invalid Base64 throws FormatException, which falls to the last catch block and
                // is reported as an unexpected error.
                byte[] protectedData = Convert.FromBase64String(protectedDataElement.Value);

                // データを復号化する
                byte[] decryptedData = Unprotect(protectedData);
                Guid = Encoding.UTF8.GetString(decryptedData);
                IsAvailable = true;
            }
            catch (TerminalIdException ex)
            {
                // Logged and rethrown unchanged, so callers still receive a TerminalIdException.
                LibConMas.Log.Error("TerminalId", "XMLファイルにProtectedDataが見つかりません。: {0}", ex.Message);
                throw;
            }
            catch (CryptographicException ex)
            {
                // Decryption fails when the file was protected on another machine, since
                // LocalMachine scope ties the data to the machine. The caller then gets a plain
                // Exception carrying a localized message.
                LibConMas.Log.Error("TerminalId", "データの復号化に失敗しました。このデータは現在の環境で復号化できません。: {0}", ex.Message);
                throw new Exception(La.TerminalIdMessage2);
            }
            catch (XmlException ex)
            {
                LibConMas.Log.Error("TerminalId", "XMLデータの形式が正しくありません。 {0}", ex.Message);
                throw new Exception(La.TerminalIdMessage3);
            }
            catch (Exception ex)
            {
                LibConMas.Log.Error("TerminalId", "予期せぬエラーが発生しました: {0}", ex.Message);
                throw new Exception(La.TerminalIdMessage4 +"\n(" + ex.Message +")");
            }
}

        public void Save(string data = "")
        {
            // app.configからフォルダ名を取得
            string appFolder = ConfigurationManager.AppSettings["UserConfigDirectoryName"];
            if (string.IsNullOrEmpty(appFolder))
            {
                appFolder = defaultAppFolder;
            }
            // 共通ドキュメントフォルダ配下のパスを取得
            string appAccessPath = Path.Combine(roamingPath, La.SettingFolder);
            // フォルダのオブジェクト（パス情報）を取得
            string settingFolder = Path.Combine(appAccessPath, appFolder);

            // 使用するフォルダが存在するかのチェック
            if (!Directory.Exists(settingFolder))
            {
                Directory.CreateDirectory(settingFolder);
                SetHiddenAttributeRecursively(appAccessPath);
            }
            if (string.IsNullOrEmpty(data))
            {
                data = Guid;
            }
            // データを暗号化してファイルに保存
            byte[] protectedData = Protect(Encoding.UTF8.GetBytes(data));
            string filePath = Path.Combine(settingFolder, this.terminalId);
            if (File.Exists(filePath))
            {
                File.SetAttributes(filePath, File.GetAttributes(filePath) & ~FileAttributes.Hidden);
            }
            SaveProtectedDataToFile(protectedData, filePath);

            // ファイルを隠しファイルに設定する
            FileAttributes attributes = File.GetAttributes(filePath);
            attributes |= FileAttributes.Hidden;
            File.SetAttributes(filePath, attributes);
        }

        private void SaveProtectedDataToFile(byte[] data, string filePath)
        {
            string base64String = Convert.ToBase64String(data);
            XDocument doc = new XDocument(
                new XElement("Settings",
                    new XElement("ProtectedData", base64String)
                )
            );

            doc.Save(filePath);
        }
        // データを暗号化する。
        private byte[] Protect(byte[] data)
        {
            // Uses LocalMachine scope and no extra entropy, so Unprotect succeeds for any user on
            // this machine and fails on others. Protect and Unprotect must keep the same scope and
            // entropy or existing files can no longer be read.
            return ProtectedData.Protect(data, null, DataProtectionScope.LocalMachine);
        }

        // 暗号化されたデータを復号化する。
        private byte[] Unprotect(byte[] data)
        {
            return ProtectedData.Unprotect(data, null, DataProtectionScope.LocalMachine);
        }

        private void SetHiddenAttributeRecursively(string path)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            // The root directory and every subdirectory below it get Hidden added while their
            // other attributes are kept; files inside are not changed.
            dirInfo.Attributes = dirInfo.Attributes | FileAttributes.Hidden;

            foreach (string dirPath in Directory.GetDirectories(path, "*", SearchOption.AllDirectories))
            {
                DirectoryInfo di = new DirectoryInfo(dirPath);
                di.Attributes = di.Attributes | FileAttributes.Hidden;
            }
        }

    }
}

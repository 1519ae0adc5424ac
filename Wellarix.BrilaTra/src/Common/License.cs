#region using
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ライセンス情報(ClientSettings の License.xml を LicenseManager で読む)と、ライセンスに応じたクライアント設定です。
    /// </summary>
    public class License
    {
        /// <summary>ライセンス情報</summary>
        public LicenseManager LicenseBase { get; private set; }

        /// <summary>種別の無い(読めない)ライセンスか</summary>
        public bool IsInvalid
        {
            get { return LicenseBase == null || string.IsNullOrEmpty(LicenseBase.Type); }
        }

        /// <summary>
        /// ClientSettings の License.xml を読みます(無い・読めないときは例外)。
        /// </summary>
        public License()
        {
            LicenseBase = new LicenseManager();
        }

        /// <summary>
        /// ClientSettings の License.xml を読みます(無い・読めないときは例外)。
        /// </summary>
        /// <param name="cm">ConnectionManager</param>
        public License(ConnectionManager cm) : this()
        {
        }

        /// <summary>
        /// License.xml の内容(ルート直下の license 要素)から作成します。
        /// </summary>
        /// <param name="xDoc">License.xml の内容</param>
        public License(XDocument xDoc)
        {
            LicenseBase = new LicenseManager(xDoc.Root.Element("license"));
        }

        /// <summary>
        /// License.xml の内容を解析します。
        /// </summary>
        /// <returns>true:解析できた</returns>
        public static bool TryParse(XDocument xDoc, out License license)
        {
            try
            {
                license = new License(xDoc);
                return true;
            }
            catch (Exception ex)
            {
                Global.logger.Error("License parse error.", ex);
                license = null;
                return false;
            }
        }

        /// <summary>
        /// License.xml を ClientSettings に保存します。
        /// </summary>
        public static void Save(XDocument xDoc)
        {
            xDoc.Save(Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], Utility.FILE_LICENSE));
        }

        /// <summary>
        /// ライセンス数チェック(帳票 "rep"・ドキュメント "doc" の登録件数が契約数未満か)。ライセンスが読めないときは false。
        /// </summary>
        /// <param name="cm">ConnectionManager</param>
        /// <param name="type">rep:帳票 doc:ドキュメント</param>
        /// <returns>true:登録できる</returns>
        public static bool IsNumbersLicense(ConnectionManager cm, string type)
        {
            LicenseManager license;
            try
            {
                license = new LicenseManager();
            }
            catch (Exception ex)
            {
                Global.logger.Error("License can't be read.", ex);
                return false;
            }

            int? limit = type == "rep" ? license.Report : type == "doc" ? license.Document : null;
            if (limit == null) return true;

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = type == "rep"
                    ? "SELECT COUNT(1) FROM rep_top WHERE deleted = 0"
                    : "SELECT (SELECT COUNT(1) FROM mst_common_document) + (SELECT COUNT(1) FROM mst_report_document) + (SELECT COUNT(1) FROM mst_image_document)";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return long.Parse(dt.Rows[0][0].ToString()) < limit;
                }
            }
        }

        /// <summary>
        /// MobileIron を使うか(ライセンスの MobileIron)。
        /// </summary>
        public bool IsUseMobileIron(ConnectionManager cm)
        {
            return LicenseBase.MobileIron;
        }

        /// <summary>
        /// MobileIron 利用時、端末の MobileIron ユーザー情報を返します(使わないときは null)。
        /// </summary>
        public XElement GetMobileIronElement(ConnectionManager cm, string client, string terminalId)
        {
            if (!IsUseMobileIron(cm)) return null;

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT mobileiron_user_id, mobileiron_password FROM mst_terminal"
                    + " WHERE term_type = :term_type AND physical_id = :physical_id AND deleted = 0";
                command.Parameters.Add(DbFactory.CreateParameter("term_type", client));
                command.Parameters.Add(DbFactory.CreateParameter("physical_id", terminalId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return new XElement("mobileIron");
                    return new XElement("mobileIron",
                        new XElement("userId", dt.Rows[0]["mobileiron_user_id"].ToString()),
                        new XElement("password", dt.Rows[0]["mobileiron_password"].ToString()));
                }
            }
        }

        /// <summary>
        /// BizMobile ライセンスがあるとき bizMobile 要素を返します(無いときは null)。
        /// </summary>
        public XElement GetBizMobileElement(ConnectionManager cm)
        {
            return LicenseBase.BizMobile ? new XElement("bizMobile", "1") : null;
        }

        /// <summary>
        /// AmiVoice ライセンスが有効なとき amiVoice 要素を返します(無い・期限切れのときは null)。
        /// </summary>
        public XElement GetAmiVoiceElement()
        {
            if (!LicenseBase.AmiVoice) return null;
            if (LicenseBase.AmiVoiceExpireDate != null && LicenseBase.AmiVoiceExpireDate < DateTime.Today) return null;
            return new XElement("amiVoice", "1");
        }
    }
}

using Newtonsoft.Json;
using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// Direct ユーザー一覧、EdgeOCR 連携、Entra ID(ME-ID)連携設定
    /// </summary>
    public partial class SystemRepository
    {
        /// <summary>EdgeOCR 連携設定のキー(mst_external_linkage)</summary>
        private const string EDGEOCR_LINKAGE_KEY = "edgeocr";

        /// <summary>
        /// ユーザーと Direct 利用申し込み(1ページ分、ユーザーID・名前で絞り込み)
        /// </summary>
        public PaginatedList<DirectUser> SelectUserDirectList(SystemUserDirectListModel model)
        {
            List<DirectUser> users = SelectUser(null, new SystemUserIndexModel { searchId = model.searchId, searchName = model.searchName })
                .Select(u => SelectUserDirect(u.user_id)).ToList();
            int pageSize = model.pageSize != 0 ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
            return new PaginatedList<DirectUser>(users.AsQueryable(), model.pageIndex, pageSize);
        }

        #region EdgeOCR

        /// <summary>
        /// 取り込んだ EdgeOCR 設定証明書(未取り込みは null)
        /// </summary>
        public EdgeocrInfo GetEdgeOCRInfo()
        {
            XElement xml = LoadLinkage(EDGEOCR_LINKAGE_KEY);
            if (string.IsNullOrEmpty(xml.Element("tokenId")?.Value)) return null;
            DateTime time;
            return new EdgeocrInfo
            {
                TokenId = xml.Element("tokenId").Value,
                Certificate = xml.Element("certificate")?.Value,
                UpdateTime = DateTime.TryParse(xml.Element("updateTime")?.Value, out time) ? time : (DateTime?)null,
            };
        }

        /// <summary>
        /// 取り込みファイルの設定証明書を保存し、EdgeOCR を使う端末をファイルの端末に揃える(1トランザクション)
        /// </summary>
        public void UpdateEdgeOCRInfoAndEdgeOCRUseTerminals(EdgeOCRCredentialImportFileModel importModel, ConnectionManager connection)
        {
            if (connection.GetConnection().State != ConnectionState.Open) connection.GetConnection().Open();
            using (DbTransaction tran = connection.GetConnection().BeginTransaction())
            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                    command.CommandText = "UPDATE mst_terminal SET use_edgeocr = 0 WHERE COALESCE(use_edgeocr, 0) = 1";
                    command.ExecuteNonQuery();
                    command.CommandText = "UPDATE mst_terminal SET use_edgeocr = 1 WHERE term_id = :term_id";
                    DbParameter id = DbFactory.CreateParameter("term_id", 0);
                    command.Parameters.Add(id);
                    foreach (var terminal in importModel.Terminals)
                    {
                        id.Value = int.Parse(terminal.TerminalId);
                        command.ExecuteNonQuery();
                    }
                    XElement xml = new XElement(EDGEOCR_LINKAGE_KEY,
                        new XElement("tokenId", importModel.EdgeOCRTokenId),
                        new XElement("certificate", importModel.EdgeOCRCertificate),
                        new XElement("updateTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")));
                    command.Parameters.Clear();
                    command.CommandText = "DELETE FROM mst_external_linkage WHERE linkage_key = :linkage_key";
                    command.Parameters.Add(DbFactory.CreateParameter("linkage_key", EDGEOCR_LINKAGE_KEY));
                    command.ExecuteNonQuery();
                    command.CommandText = "INSERT INTO mst_external_linkage (linkage_key, xml_data) VALUES (:linkage_key, :xml_data)";
                    command.Parameters.Add(DbFactory.CreateParameter("xml_data", xml.ToString()));
                    command.ExecuteNonQuery();
                    tran.Commit();
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// EdgeOCR に渡す端末情報のエクスポート(JSON: ライセンスのトークンIDと、選んだ端末の端末ID・物理ID)
        /// </summary>
        public string CreateEdgeOCRCertificateFileData(List<int> termIds)
        {
            var file = new EdgeOCRCredentialExportFileModel
            {
                EdgeOCRTokenId = new Wellarix.Standard.Util.LicenseManager().EdgeOCRTokenId,
                Terminals = GetTerminals(termIds).Select(t => new EdgeOCRCredentialTerminalModel(t.term_id.ToString(), t.physical_id)).ToList(),
            };
            return JsonConvert.SerializeObject(file);
        }

        #endregion

        #region Entra ID (ME-ID)

        /// <summary>
        /// Entra ID 連携設定(app: 端末アプリ、manager: 管理サイト)を読み込む
        /// </summary>
        public void LoadMeIdSetting(ISystemMeIdModel model, string key)
        {
            XElement xml = LoadLinkage(key);
            model.AppClientId = xml.Element("app")?.Element("clientId")?.Value;
            model.AppTenantId = xml.Element("app")?.Element("tenantId")?.Value;
            model.AppAllowSso = xml.Element("app")?.Element("allowSso")?.Value == "1" ? 1 : 0;
            model.ManagerClientId = xml.Element("manager")?.Element("clientId")?.Value;
            model.ManagerTenantId = xml.Element("manager")?.Element("tenantId")?.Value;
            model.ManagerAllowSso = xml.Element("manager")?.Element("allowSso")?.Value == "1" ? 1 : 0;
        }

        /// <summary>
        /// Entra ID 連携設定を保存する
        /// </summary>
        public void SaveMeIdSetting(ISystemMeIdModel model, string key, string hostName, string userId)
        {
            XElement xml = new XElement(key,
                new XElement("app", new XElement("clientId", model.AppClientId ?? string.Empty), new XElement("tenantId", model.AppTenantId ?? string.Empty),
                    new XElement("allowSso", model.AppAllowSso)),
                new XElement("manager", new XElement("clientId", model.ManagerClientId ?? string.Empty), new XElement("tenantId", model.ManagerTenantId ?? string.Empty),
                    new XElement("allowSso", model.ManagerAllowSso)),
                new XElement("sysUpdateTerm", hostName), new XElement("sysUpdateUser", userId),
                new XElement("sysUpdateTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")));
            SaveLinkage(key, xml);
        }

        /// <summary>
        /// 詳細画面の操作ができるか。適用(apply)には管理サイトのクライアントID・テナントIDと管理者の Microsoft アカウントが要り、
        /// 適用中は編集(edit)できない
        /// </summary>
        public bool ValidateMeIdAct(SystemDetailsMeIdModel model, out List<string> errMessages)
        {
            errMessages = new List<string>();
            if (model.act == "edit" && model.Enable)
            {
                errMessages.Add(string.Format(IRResource.MessageFailedWithReason, IRResource.Switched, IRResource.Edit));
            }
            if (model.act == "apply")
            {
                if (string.IsNullOrEmpty(model.ManagerClientId)) errMessages.Add(string.Format(IRResource.MSG_REQUIRED, "Client ID"));
                if (string.IsNullOrEmpty(model.ManagerTenantId)) errMessages.Add(string.Format(IRResource.MSG_REQUIRED, "Tenant ID"));
                if (string.IsNullOrEmpty(model.AdminMsUser)) errMessages.Add(string.Format(IRResource.MSG_REQUIRED, "Microsoft account"));
            }
            return !errMessages.Any();
        }

        #endregion
    }
}

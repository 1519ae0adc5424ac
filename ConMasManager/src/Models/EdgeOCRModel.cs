using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Properties.IRResources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// 「EdgeOCR連携設定」画面のモデル。
    /// </summary>
    /// <seealso cref="ConMasManager.Models.SystemTermIndexModel" />
    [Serializable]
    public class SystemEdgeOCRCredentialModel : SystemTermIndexModel
    {
        /// <summary>
        /// EdgeOCRの認証情報に含まれるトークンID（部分文字列）
        /// </summary>
        public string EdgeOCRTokenIdSubstring { get; set; }

        /// <summary>
        /// EdgeOCRの認証情報に含まれる有効期限
        /// </summary>
        public DateTime? EdgeOCRExpire { get; set; }

        /// <summary>
        /// EdgeOCRの認証情報
        /// </summary>
        public EdgeocrInfo EdgeocrInfo { get; set; }

        /// <summary>
        /// Yes/No の選択肢（EdgeOCR連携を使用するか否か）
        /// </summary>
        public SelectListEx YesNoListUseEdgeOCR { get; set; }

        /// <summary>
        /// 選択された端末のリスト（JSON文字列）
        /// </summary>
        public string ChkStatusTermIdList { get; set; }

        /// <summary>
        /// 「認証情報を破棄してログアウトする」ボタンをクリックして取得してきたJavaScriptスクリプト
        /// </summary>
        public string ErrorAct { get; set; }
    }

    /// <summary>
    /// 「EdgeOCRの認証情報と端末情報」のエクスポートファイルを扱うモデル
    /// </summary>
    [Serializable]
    public class EdgeOCRCredentialExportFileModel
    {
        /// <summary>
        /// EdgeOCRの認証情報に含まれるトークンID
        /// </summary>
        [JsonProperty("edgeocr_token_id")]
        public string EdgeOCRTokenId { get; set; }

        /// <summary>
        /// 端末情報（複数）
        /// </summary>
        [JsonProperty("terminals")]
        public List<EdgeOCRCredentialTerminalModel> Terminals { get; set; }
    }

    /// <summary>
    /// 「EdgeOCR 端末情報のエクスポート」ファイル内、端末情報を扱うモデル
    /// </summary>
    [Serializable]
    public class EdgeOCRCredentialTerminalModel
    {
        /// <summary>
        /// EdgeOCRに提供する端末ID
        /// </summary>
        [JsonProperty("terminal_id")]
        public string TerminalId { get; set; }

        /// <summary>
        /// 端末ログインユーザーマスタに登録されている端末ID
        /// </summary>
        [JsonProperty("physical_id")]
        public string PhysicalId { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="terminalId">EdgeOCRに提供する端末ID</param>
        /// <param name="physicalId">端末ログインユーザーマスタに登録されている端末ID</param>
        public EdgeOCRCredentialTerminalModel(string terminalId, string physicalId)
        {
            // The EdgeOCR-facing ID and the ID registered in the terminal login master are kept as
            // a pair. They are serialized as terminal_id and physical_id.
            this.TerminalId = terminalId;
            this.PhysicalId = physicalId;
        }
    }

    /// <summary>
    /// 「EdgeOCRの認証情報と端末情報」のインポートファイルを扱うモデル
    /// </summary>
    [Serializable]
    public class EdgeOCRCredentialImportFileModel : EdgeOCRCredentialExportFileModel
    {
        /// <summary>
        /// EdgeOCRの設定証明書情報
        /// </summary>
        [JsonProperty("edgeocr_certificate")]
        public string EdgeOCRCertificate { get; set; }
    }
}

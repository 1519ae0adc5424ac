using System;
using System.Data.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 帳票定義登録時の承認設定(承認モードと承認申請)を保持します。
    /// </summary>
    public partial class DefinitionApproveInfo
    {
        /// <summary>承認状態：申請中</summary>
        public const int APPROVE_STATUS_APPLICATION = 2;

        /// <summary>承認モード(DEFINITION_SETTING/APPROVE_MODE = 1)</summary>
        public bool IsApproveMode { get; set; }

        /// <summary>承認区分(1：承認申請)</summary>
        public string ApproveType { get; set; }

        /// <summary>申請コメント</summary>
        public string Comment { get; set; }

        /// <summary>承認申請として登録するか</summary>
        public bool IsApplication
        {
            get { return IsApproveMode && ApproveType == "1"; }
        }

        /// <summary>
        /// 承認設定を読み込みます。
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="defTopId">帳票定義ID</param>
        public void LoadDefinitionApproveInfo(DbCommand command, int defTopId)
        {
            IsApproveMode = ConMasUtility.GetMstCommonValue(command, "DEFINITION_SETTING", "APPROVE_MODE") == "1";
        }

        /// <summary>
        /// 承認情報のパラメータ(def_approve_status, def_applicant, def_applicant_date, def_applicant_comment)を追加します。
        /// </summary>
        public void AddCommandParam(DbCommand command, string userId, DateTime now)
        {
            command.Parameters.Add(DbFactory.CreateParameter("def_approve_status", IsApplication ? APPROVE_STATUS_APPLICATION : 0));
            command.Parameters.Add(DbFactory.CreateParameter("def_applicant", IsApplication ? userId : null));
            command.Parameters.Add(DbFactory.CreateParameter("def_applicant_date", IsApplication ? (object)now : null));
            command.Parameters.Add(DbFactory.CreateParameter("def_applicant_comment", IsApplication ? Comment : null));
        }
    }
}

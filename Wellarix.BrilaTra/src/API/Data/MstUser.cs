using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 【SqlCreator自動生成】
    /// ユーザマスタテーブルの1レコード分のデータを保持するクラス
    /// 作成日時：2019/4/12
    /// </summary>
    public class MstUser
    {
        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[ユーザーID]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[パスワード]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[ユーザー名]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[E-mail]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string EMail { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[承認印]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string ApprovalSign { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[使用開始時刻]）
        /// 作成日時：2019/4/12
        /// </summary>
        public DateTime? UseStartTime { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[使用終了時刻]）
        /// 作成日時：2019/4/12
        /// </summary>
        public DateTime? UseEndTime { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[システム登録端末]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string SysRegistTerm { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[システム登録ユーザ]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string SysRegistUser { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[システム登録時刻]）
        /// 作成日時：2019/4/12
        /// </summary>
        public DateTime? SysRegistTime { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[システム更新端末]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string SysUpdateTerm { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[システム更新ユーザ]）
        /// 作成日時：2019/4/12
        /// </summary>
        public string SysUpdateUser { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[システム更新時刻]）
        /// 作成日時：2019/4/12
        /// </summary>
        public DateTime? SysUpdateTime { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[パスワード変更日時]）
        /// 作成日時：2019/4/12
        /// </summary>
        public DateTime? PasswordChangeTime { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[AMIVOICE連携許可フラグ]）
        /// 作成日時：2019/4/12
        /// </summary>
        public decimal? AmivoiceEnable { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[IRFD(IT Report For Device)連携許可フラグ]）
        /// 作成日時：2019/4/12
        /// </summary>
        public decimal? IrfdEnable { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[Microsoft Entra IDのUser Principal Name]）
        /// 作成日時：2024/1/18
        /// </summary>
        public string MeidUpn { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.MstUserのプロパティ（[Microsoft Entra IDのオブジェクトID]）
        /// 作成日時：2024/1/18
        /// </summary>
        public string MeidOid { get; set; }
    }
}

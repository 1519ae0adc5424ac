using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 定義トップレベルオプション(def_top_option)
    /// </summary>
    [Serializable]
    public class def_top_option
    {
        /// <summary>PDF文字サイズ縮小量の下限</summary>
        public int MinimumPdfFontsizeDeduction { get { return 0; } }
        /// <summary>PDF文字サイズ縮小量の上限</summary>
        public int MaximumPdfFontsizeDeduction { get { return 10; } }

        public int def_top_id { get; set; }

        /// <summary>PDF文字サイズ縮小量（未設定はnull）</summary>
        [Display(ResourceType = typeof(IRResource), Name = "PdfFontSizeDeductionAmount")]
        public int? PdfFontSizeDeductionAmount { get; set; }

        /// <summary>縮小量が未設定か範囲内の場合はtrue</summary>
        public bool IsValidToSetPdfFontSizeDeductionAmount
        {
            get
            {
                return !PdfFontSizeDeductionAmount.HasValue
                    || (MinimumPdfFontsizeDeduction <= PdfFontSizeDeductionAmount.Value && PdfFontSizeDeductionAmount.Value <= MaximumPdfFontsizeDeduction);
            }
        }

        /// <summary>
        /// 定義トップIDのオプションを読み込みます。行が無い場合は未設定のオプションを返します。
        /// </summary>
        public static def_top_option Load(ConnectionManager cm, int defTopId)
        {
            var option = new def_top_option { def_top_id = defTopId };
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "SELECT pdf_fontsize_deduction FROM def_top_option WHERE def_top_id = :def_top_id";
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dt.Rows.Count > 0 && dt.Rows[0]["pdf_fontsize_deduction"] != DBNull.Value)
                        option.PdfFontSizeDeductionAmount = Convert.ToInt32(dt.Rows[0]["pdf_fontsize_deduction"]);
                }
            }
            return option;
        }

        /// <summary>
        /// オプションを登録または更新します。
        /// </summary>
        /// <returns>更新件数</returns>
        public int Save(ConnectionManager cm, string userId)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "INSERT INTO def_top_option (def_top_id, pdf_fontsize_deduction, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:def_top_id, :pdf_fontsize_deduction, :term, :user_id, :now, :term, :user_id, :now)"
                    + " ON CONFLICT (def_top_id) DO UPDATE SET pdf_fontsize_deduction = :pdf_fontsize_deduction, sys_update_term = :term, sys_update_user = :user_id, sys_update_time = :now";
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", def_top_id));
                cmd.Parameters.Add(DbFactory.CreateParameter("pdf_fontsize_deduction", PdfFontSizeDeductionAmount));
                cmd.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("now", DateTime.Now));
                return cmd.ExecuteNonQuery();
            }
        }
    }
}

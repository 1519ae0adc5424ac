/*
 * Copies a definition's top option onto a report top. When the definition top has an option row, a
 * new RepTopOption for the report is inserted with that row's PdfFontsizeDeduction; when it has
 * none, 0 is returned.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;
using System;

namespace Wellarix.BrilaTra.API.Utility
{
    /// <summary>
    /// レポートのユーティリティです。
    /// </summary>
    public class ReportUtil
    {
        /// <summary>
        /// 定義側のトップオプション情報を反映します。
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="defTopId"></param>
        /// <param name="repTopId"></param>
        /// <param name="termId"></param>
        /// <param name="userId"></param>
        /// <param name="now"></param>
        /// <returns></returns>
        public static int ReflectTopOptionFromDefinition(ConnectionManager connectionManager, int defTopId, int repTopId, string termId, string userId, DateTime now)
        {
            bool existsFromData = DefTopOptionManager.Exists(connectionManager, defTopId);
            if (!existsFromData) return 0;

            DefTopOption defTopOption = DefTopOptionManager.Find(connectionManager, defTopId);
            // Register and update stamps both take the caller's term, user and time, and no other
            // option field is copied.
            RepTopOption option = new RepTopOption
            {
                RepTopId = repTopId,
                PdfFontsizeDeduction = defTopOption.PdfFontsizeDeduction,
                SysRegistTerm = termId,
                SysRegistUser = userId,
                SysRegistTime = now,
                SysUpdateTerm = termId,
                SysUpdateUser = userId,
                SysUpdateTime = now
            };

            // Returns whatever RepTopOptionManager.Insert reports. The 0 above is the only value
            // this method decides itself.
            return RepTopOptionManager.Insert(connectionManager, option);
        }
    }
}

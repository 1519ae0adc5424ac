/*
 * Helpers for definition records. ReflectTopOption copies the top option of one definition top
 * onto another by inserting a new row. GetAutoOutputLayout follows a definition top to its data
 * output layout and parses the stored automatic-output XML. Both work through the
 * ConnectionManager passed in, and neither keeps any state.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;
using System;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.API.Utility
{
    /// <summary>
    /// 定義のユーティリティです。
    /// </summary>
    public class DefinitionUtil
    {
        /// <summary>
        /// トップオプションの値を反映します。
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="fromTopId"></param>
        /// <param name="toTopId"></param>
        /// <param name="termId"></param>
        /// <param name="userId"></param>
        /// <param name="now"></param>
        /// <returns></returns>
        public static int ReflectTopOption(ConnectionManager connectionManager, int fromTopId, int toTopId, string termId, string userId, DateTime now)
        {
            bool existsFromData = DefTopOptionManager.Exists(connectionManager, fromTopId);
            // A missing source option is not an error: 0 is returned and nothing is inserted.
            if (!existsFromData) return 0;

            DefTopOption defTopOption = DefTopOptionManager.Find(connectionManager, fromTopId);
            // Only PdfFontsizeDeduction is carried over. The register and update stamps are both
            // set to the caller's term, user and time, so the new row looks freshly created.
            DefTopOption option = new DefTopOption
            {
                DefTopId = toTopId,
                PdfFontsizeDeduction = defTopOption.PdfFontsizeDeduction,
                SysRegistTerm = termId,
                SysRegistUser = userId,
                SysRegistTime = now,
                SysUpdateTerm = termId,
                SysUpdateUser = userId,
                SysUpdateTime = now
            };

            return DefTopOptionManager.Insert(connectionManager, option);
        }

        /// <summary>
        /// レポートの自動作成用の出力レイアウトを取得します。
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="defTopId"></param>
        /// <returns></returns>
        public static XElement GetAutoOutputLayout(ConnectionManager connectionManager, int defTopId)
        {
            // Only the def_top_org column is requested; no other field of the returned DefTop is
            // used below.
            DefTop defTop = DefTopManager.Select(connectionManager, defTopId, new[] { "def_top_org" });
            if (defTop == null || defTop.DefTopOrg.HasValue == false)
                return null;

            int defOrgId = defTop.DefTopOrg.Value;
            DataOutputLayout dataOutputLayout = DataOutputLayoutManager.Select(connectionManager, defOrgId, new[] { "auto_output_layout" });
            if (dataOutputLayout == null || dataOutputLayout.AutoOutputLayout == null)
                return null;

            // Malformed XML is swallowed here. A null result can therefore mean a missing top, a
            // missing org link, a missing layout or unparsable content, and callers cannot tell
            // these apart.
            try
            {
                return XElement.Parse(dataOutputLayout.AutoOutputLayout);
            }
            catch
            {
                return null;
            }
        }
    }
}

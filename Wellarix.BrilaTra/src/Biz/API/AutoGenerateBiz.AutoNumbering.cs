/*
 * Wraps an autoNumbering object for the report being generated. Issue resolves the organisation
 * and auto-numbering revision from the definition, then resets and issues a number. The other
 * members forward to that object to write the value into cluster XML, count saves, and read back
 * the value, message, save counts and cluster data.
 */
using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;
using System;
using System.Data.Common;
using Wellarix.BrilaTra.API.Xml;
using Wellarix.BrilaTra.API.Data;
using System.Linq;
using Wellarix.Standard.Biz;

namespace Wellarix.BrilaTra.Biz.API
{
    public partial class AutoGenerateBiz : AutoGenerateBase
    {
        partial class AutoNumberingOperator
        {
            public void Issue(DateTime now, string userId)
            {
                // Reads only the organisation and auto-numbering revision of the DefTop record. An
                // organisation given in topXmlData takes precedence over the record's value, while
                // the revision always comes from the record.
                var defTopData = DefTopManager.Select(
                    this.connectionManager,
                    this.topXmlData.DefTopId,
                    new[] { DefTopManager.FieldName.DefTopOrg, DefTopManager.FieldName.AutoNumberingRevNo });

                var org = this.topXmlData.DefTopOrg.HasValue ? this.topXmlData.DefTopOrg.Value : defTopData.DefTopOrg.Value;
                var no = defTopData.AutoNumberingRevNo.Value;
                autoNumbering.Reset(org, no, now, userId);
                autoNumbering.Issue(org, no, now);
            }

            public void SetValueToCluster()
            {
                autoNumbering.SetClusterXml();
            }

            public void IncrementSaveCount()
            {
                autoNumbering.IncrementSaveCount();
            }

            public string GetAutoNumberingValue()
            {
                return autoNumbering.Value;
            }
            public string GetAutoNumberingMessage()
            {
                return autoNumbering.Message;
            }
            public int GetAutoNumberingSaveCount()
            {
                return autoNumbering.SaveCount;
            }
            public string GetAutoNumberingDisplaySaveCount()
            {
                return autoNumbering.DisplaySaveCount;
            }
            public System.Collections.Generic.IEnumerable<Wellarix.BrilaTra.API.Xml.ReportXmlData.ClusterXmlData> GetClusterXmlDataCollection()
            {
                return this.autoNumbering.ClusterXmlDataCollection;
            }
        }
    }
}

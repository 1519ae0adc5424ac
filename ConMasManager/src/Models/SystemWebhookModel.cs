/*
 * Turns stored webhook values into display text. GetParameterName parses a string into ParamType
 * and returns the matching localized label. GetWebhookToName does the same for WebhookType. Both
 * methods are static and need no model instance, while webhookSetting carries the setting itself.
 */
using System;
using System.Web;

using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    /// <summary>WEBHOOK設定のモデルです。</summary>
    [Serializable]
    public class SystemWebhookModel : SystemModel
    {
        public WebhookSetting webhookSetting { get; set; }

        public static string GetParameterName(string paramType)
        {
            ParamType type;
            // Enum.TryParse is case-sensitive here and also accepts numeric text, so "userid"
            // fails to parse, while a number that names no member parses and falls to default;
            // either way the result is an empty string.
            if (Enum.TryParse(paramType, out type))
            {
                switch (type)
                {
                    case ParamType.DefinitionFormId:
                        // The two ID labels are built by appending the literal text ID to a
                        // resource value, so a value of Form would give FormID with no space
                        // between.
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.DefinitionForm + "ID";
                    case ParamType.InputReportId:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.InputReport + "ID";
                    case ParamType.DefinitionFormName:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.DefinitionFormName;
                    case ParamType.InputReportName:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.InputReportName;
                    case ParamType.ReportRemarks1:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks1;
                    case ParamType.ReportRemarks2:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks2;
                    case ParamType.ReportRemarks3:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks3;
                    case ParamType.ReportRemarks4:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks4;
                    case ParamType.ReportRemarks5:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks5;
                    case ParamType.ReportRemarks6:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks6;
                    case ParamType.ReportRemarks7:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks7;
                    case ParamType.ReportRemarks8:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks8;
                    case ParamType.ReportRemarks9:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks9;
                    case ParamType.ReportRemarks10:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.report_remarks10;
                    case ParamType.SystemKey1:
                        // system_key is used as a format string: with a value such as Key{0},
                        // SystemKey3 gives Key3, and a resource without a {0} placeholder simply
                        // drops the number.
                        return string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.system_key, 1);
                    case ParamType.SystemKey2:
                        return string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.system_key, 2);
                    case ParamType.SystemKey3:
                        return string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.system_key, 3);
                    case ParamType.SystemKey4:
                        return string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.system_key, 4);
                    case ParamType.SystemKey5:
                        return string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.system_key, 5);
                    case ParamType.UserId:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.loginUserId;
                    default:
                        // Reached when the text parses to a member that none of these cases cover.
                        return string.Empty;
                }
            }
            return string.Empty;
        }

        public static string GetWebhookToName(string paramType)
        {
            WebhookType type;
            // The argument is parsed as WebhookType despite its name, and parsing is
            // case-sensitive as above, so "general" falls through to the fallback.
            if (Enum.TryParse(paramType, out type))
            {
                switch (type)
                {
                    case WebhookType.General:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.General;
                    case WebhookType.Nocoder:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.Nocoder;
                    case WebhookType.Workflow:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.Workflow;
                    case WebhookType.Other:
                        return Wellarix.BrilaTra.Properties.IRResources.IRResource.Other;
                    default:
                        break;
                }
            }
            // Unparsable text and unmatched members both end here and return two dots, not the
            // empty string GetParameterName uses, so a caller testing for string.Empty will miss
            // this case.
            return "..";
        }
    }
}

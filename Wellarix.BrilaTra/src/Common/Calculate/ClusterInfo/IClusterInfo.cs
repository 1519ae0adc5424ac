/*
 * Describes a cluster by sheet, index, name, type, value and input parameters, loads it from an
 * XML element, and offers number formatting helpers, comma splitting with escaped commas, and
 * lookup of input parameters and calculated values.
 */
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Common.Calculate.ClusterInfo
{
    public interface IClusterInfo
    {
        int SheetNo { get; set; }
        int Index { get; set; }
        string Name { get; set; }
        string TypeName { get; set; }
        string InputParameter { get; set; }
        string Value { get; set; }
        string DisplayValue { get; set; }

        string CreateDecimalNumberString(string value, bool applyTruncateZeroMode);
        string CreateFormattedNumberString(string value);
        int GetDigit();
        string GetShowPercent();
        string[] SplitByCammaWithCammaEscape(string value);
        void Load(XElement xCluster);
        string GetInputParameterValue(string key, string defaultValue);
        object GetCalculateValue(object context);
    }
}

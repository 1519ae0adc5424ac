/*
 * Keeps the settings of a check-mark form field in the shared cpe entity and converts them to and
 * from a "key=value;key=value" string. The constructor fills in defaults and then overlays
 * whatever the stored string holds. The ParameterText getter writes cpe back out through
 * MakeParameterText, which turns color names into RGB strings. ToClusterParameter in the base
 * class calls the constructor with the stored string first, then assigns any updates through the
 * validating setter, so each update is checked against the settings already loaded.
 */
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    /// <summary>
    /// Settings for a check-mark field. The constructor loads stored settings without validation,
    /// while the ParameterText setter validates each value and records errors.
    /// </summary>
    public class CheckClusterParameter : ClusterParameterBase
    {
        /// <summary>
        /// Builds the object from the stored string; an unparsable number keeps its default, so a
        /// Group value of "abc" leaves Group at -1.
        /// </summary>
        public CheckClusterParameter(string inputParameter)
        {
            // 必須入力
            cpe.Required = 0;
            // These defaults remain for any key the stored string leaves out or whose value fails
            // to parse.
            cpe.Marker = "Circle";
            cpe.Group = -1;
            cpe.BrushColorValue = "Black";
            cpe.LineColorValue = "Black";
            cpe.LineWidthValue = ClusterConstants.LINE_WIDTH_2;

            // A null or empty stored string leaves every default in place.
            if (!string.IsNullOrEmpty(inputParameter))
            {
                // ";" で分解する
                Dictionary<string, string> dic = ParseParameterText(inputParameter);

                // No validation happens here. A value that int.Parse rejects is swallowed by the
                // empty catch, and the field keeps its earlier value.
                foreach (KeyValuePair<string, string> kvp in dic)
                {
                    try
                    {
                        if (kvp.Key == cpe.ItemMarker)
                        {
                            // The marker is copied without the ValidMarker check the setter uses,
                            // so a later width update is judged against whatever marker was loaded
                            // here.
                            cpe.Marker = kvp.Value;
                            continue;
                        }
                        if (kvp.Key == cpe.ItemGroup)
                        {
                            cpe.Group = int.Parse(kvp.Value);
                            continue;
                        }
                        if (kvp.Key == cpe.ItemRequired)
                        {
                            cpe.Required = int.Parse(kvp.Value);
                            continue;
                        }
                        if (kvp.Key == cpe.ItemLineWidth)
                        {
                            cpe.LineWidthValue = int.Parse(kvp.Value);
                            continue;
                        }
                        if (kvp.Key == cpe.ItemLineColor)
                        {
                            // ColorToString reduces an RGB string or a name to a color name and
                            // maps anything unrecognized to BLACK, so colors in cpe are held as
                            // names and become RGB again only in the getter.
                            cpe.LineColorValue = ClusterParameterBase.ColorToString(kvp.Value);
                            continue;
                        }
                        if (kvp.Key == cpe.ItemBrushColor)
                        {
                            cpe.BrushColorValue = ClusterParameterBase.ColorToString(kvp.Value);
                            continue;
                        }
                    }
                    catch { }
                }
            }
        }
        public override ClusterType ClusterType
        {
            get
            {
                return ClusterType.Check;
            }
        }

        /// <summary>
        /// The constructor never assigns this list, so it stays null until ParameterText is set
        /// once; ToClusterParameter skips the setter when the update text comes out empty, and the
        /// list is still null then.
        /// </summary>
        public override List<string> errorList { get; set; }

        /// <summary>
        /// 設定文字列取得／設定
        /// </summary>
        public override string ParameterText
        {
            // Key order here decides the order in the output string. Empty values are omitted by
            // MakeParameterText.
            get
            {
                // The int settings are written through ToString, so Required, LineWidthValue and
                // Group always appear, with Group as "-1" by default; only a null or empty Marker
                // or color drops its pair.
                return MakeParameterText(
                    cpe.ItemRequired, cpe.Required,
                    cpe.ItemMarker, cpe.Marker,
                    cpe.ItemLineColor, cpe.LineColorValue,
                    cpe.ItemLineWidth, cpe.LineWidthValue,
                    cpe.ItemBrushColor, cpe.BrushColorValue,
                    cpe.ItemGroup, cpe.Group
                );
            }
            // A null value makes ParseParameterText read text.Length and throw before any entry is
            // handled, after errorList has already been replaced.
            set
            {
                // errorList is rebuilt on every set, so it only describes the last string that was
                // assigned.
                errorList = new List<string>();

                // ";" で分解する
                Dictionary<string, string> dic = ParseParameterText(value);

                foreach (KeyValuePair<string, string> kvp in dic)
                {
                    // An exception inside one entry is swallowed by the empty catch, so the loop
                    // moves on to the next key and that entry adds no error.
                    try
                    {
                        // Each rejected value is reported with its key, and the current setting is
                        // kept as it was. Keys this class does not know are ignored without an
                        // error.
                        if (kvp.Key == cpe.ItemMarker)
                        {
                            if (ClusterValidation.ValidMarker(kvp.Value))
                            {
                                cpe.Marker = kvp.Value;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemMarker, kvp.Value));
                            }
                            continue;
                        }
                        if (kvp.Key == cpe.ItemGroup)
                        {
                            // If int.Parse below still throws after ValidGroup accepts the value,
                            // the catch drops the entry, leaving Group unchanged and listing no
                            // error.
                            if (ClusterValidation.ValidGroup(kvp.Value))
                            {
                                cpe.Group = int.Parse(kvp.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemGroup, kvp.Value));
                            }
                            continue;
                        }
                        if (kvp.Key == cpe.ItemRequired)
                        {
                            if (ClusterValidation.ValidRequired(kvp.Value))
                            {
                                cpe.Required = int.Parse(kvp.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemRequired, kvp.Value));
                            }
                            continue;
                        }
                        if (kvp.Key == cpe.ItemLineWidth)
                        {
                            if (ClusterValidation.ValidLineWidth(kvp.Value))
                            {
                                // The width is stored only after the marker check passes.
                                int lineWidth = int.Parse(kvp.Value);

                                // 塗りつぶしは線の太さ0又は1でないとエラーにします
                                if (cpe.Marker == ClusterConstants.FILL_OVAL || cpe.Marker == ClusterConstants.FILL_RECT)
                                {
                                    // The check reads cpe.Marker as it stands when this entry is
                                    // reached: either the value loaded by the constructor or a
                                    // marker already applied from this same string. For example,
                                    // with Marker equal to FILL_RECT, a width equal to neither
                                    // LINE_WIDTH_NO_LINE nor LINE_WIDTH_1 is reported and the old
                                    // width stays.
                                    if (lineWidth != ClusterConstants.LINE_WIDTH_NO_LINE && lineWidth != ClusterConstants.LINE_WIDTH_1)
                                    {
                                        errorList.Add(MakeErrString(cpe.ItemLineWidth, kvp.Value));
                                        // Continuing here skips the assignment below, so a
                                        // rejected width never reaches cpe.
                                        continue;
                                    }
                                }
                                cpe.LineWidthValue = lineWidth;
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemLineWidth, kvp.Value));
                            }
                            continue;
                        }
                        if (kvp.Key == cpe.ItemLineColor)
                        {
                            if (ClusterValidation.ValidLineColor(kvp.Value))
                            {
                                // A validated color is stored as a name, as in the constructor, so
                                // the getter can convert it back to RGB.
                                cpe.LineColorValue = ClusterParameterBase.ColorToString(kvp.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemLineColor, kvp.Value));
                            }
                            continue;
                        }
                        if (kvp.Key == cpe.ItemBrushColor)
                        {
                            if (ClusterValidation.ValidBrushColor(kvp.Value))
                            {
                                cpe.BrushColorValue = ClusterParameterBase.ColorToString(kvp.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemBrushColor, kvp.Value));
                            }
                            continue;
                        }
                    }
                    catch { }
                }
            }
        }
    }
}

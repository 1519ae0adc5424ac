/*
 * Keeps the settings of a numeric input cluster in the shared cpe object and converts them to and
 * from a key/value parameter text. The constructor first fills every field with defaults. It then
 * overlays any pairs parsed from its argument, without validation. The ParameterText setter
 * overlays pairs only after a ClusterValidation check and records rejected ones in errorList. The
 * getter checks the optional below-minimum and above-maximum substitution thresholds against the
 * field range, blanks any substitution side that is switched off, and emits the result through
 * MakeParameterText, or returns the string "false" when a check fails.
 */
using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    /// <summary>
    /// 숫자 입력형
    /// </summary>
    public class InputNumericClusterParameter : ClusterParameterBase
    {
        /// <summary>
        /// 숫자 입력형 클러스터의 매개 변수를 설정합니다.
        /// </summary>
        /// <param name="inputParameter">클러스터의 매개 변수</param>
        public InputNumericClusterParameter(string inputParameter)
        {
            // 필수 입력 여부
            cpe.Required = 0;

            // 숫자의 최소값
            cpe.MinimumValue = -999999999;

            // 숫자의 최대값
            cpe.MaximumValue = 999999999;

            // 텍스트 필드에 기본으로 보여질 문구
            cpe.DefaultValue = 0.0;

            // 소숫점 이하 자릿수
            cpe.Decimal = 0;

            // 텍스트 정렬 방법
            cpe.AlignValue = "Center";

            // Thousands Compression Scope
            cpe.Comma = 0;

            // 수치 앞에 붙일 단위
            cpe.Prefix = "";

            // 수치 뒤에 붙일 단위
            cpe.Suffix = "";

            // 폰트
            cpe.FontValue = "Arial";

            // Vertical alignment
            cpe.VerticalAlignValue = "";

            // Font size
            cpe.FontSizeValue = 30;

            // Bolden
            cpe.WeightValue = "Normal";

            // Highlight color
            cpe.ColorValue = "Black";

            // Protected settings
            cpe.LockedValue = "";


            // 설정한 값보다 값이 작을때 사용 여부
            cpe.UseAllowMinValue = 0;

            // 사용자가 입력한 수치가 허용되는 수치값보다 작을때 값을 대체할 문자열
            cpe.AllowMinValue = -999999999;

            // Alternative String Background Color
            cpe.BackAllowMinValue = "White";

            // Alternative string word
            cpe.FontAllowMinValue = "Arial";

            // Alternative string size
            cpe.SizeAllowMinValue = 30;

            // Bold alternative string
            cpe.WeightAllowMinValue = "Normal";

            // Alternative String Highlight Color
            cpe.ColorAllowMinValue = "Black";

            // 대체할 문자열을 채팅창에서 보여줄지 여부
            cpe.MessageAllowMinValue = 0;

            // 값이 유효하지 않을때 보여줄 채팅창의 문구
            cpe.MinInvalidMessageValue = "";



            // 설정한 값보다 값이 클때 사용 여부
            cpe.UseAllowMaxValue = 0;

            // 사용자가 입력한 수치가 허용되는 수치값보다 클때 값을 대체할 문자열
            cpe.AllowMaxValue = 999999999;

            // Alternative String Background Color
            cpe.BackAllowMaxValue = "White";

            // Alternative string word
            cpe.FontAllowMaxValue = "Arial";

            // Alternative string size
            cpe.SizeAllowMaxValue = 30;

            // Bold alternative string
            cpe.WeightAllowMaxValue = "Normal";

            // Alternative String Highlight Color
            cpe.ColorAllowMaxValue = "Black";

            // 대체할 문자열을 채팅창에서 보여줄지 여부
            cpe.MessageAllowMaxValue = 0;

            // 값이 유효하지 않을때 보여줄 채팅창의 문구
            cpe.MaxInvalidMessageValue = "";


            // 매개변수가 지정되지 않으면 기본값으로 설정됩니다.
            if (!String.IsNullOrEmpty(inputParameter))
            {
                // 문자열을 Key와 Value로 나누어 리스트에 넣습니다.
                foreach (KeyValuePair<string, string> kvp in ParseParameterText(inputParameter))
                {
                    // Each pair has its own try, so a value that fails Int32.Parse or
                    // Double.Parse, such as "abc" for the font size, is dropped by the empty
                    // catch. The default stays in place and the remaining pairs are still applied.
                    // Keys that match no branch are ignored. If a key appears twice, the later
                    // pair wins, because each branch simply overwrites the field.
                    try
                    {
                        // 변수명이 순서대로 오지 않으므로 일일이 검사하여 대입
                        if (kvp.Key == cpe.ItemMaximum)
                        {
                            // 필드의 최대치
                            cpe.MaximumValue = Double.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemMinimum)
                        {
                            // 필드의 최소치
                            cpe.MinimumValue = Double.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemDecimal)
                        {
                            // 소숫점 이하 자릿수
                            cpe.Decimal = Int32.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemRequired)
                        {
                            // 필수 입력 여부
                            cpe.Required = Int32.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAlign)
                        {
                            // 텍스트 정렬 방법
                            cpe.AlignValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemVerticalAlignment)
                        {
                            // Vertical alignment
                            if (kvp.Value == "0")
                            {
                                // Vertical alignment arrives as a digit code and is stored as a
                                // name. The ParameterText getter maps the name back, so "0"
                                // becomes "Top" here and is emitted again as "0".
                                cpe.VerticalAlignValue = "Top";
                            }
                            else if (kvp.Value == "2")
                            {
                                // Code "2" maps to "Bottom". The tests run in the order 0, 2, 1,
                                // which does not change the result, since each branch matches one
                                // exact string.
                                cpe.VerticalAlignValue = "Bottom";
                            }
                            else if (kvp.Value == "1")
                            {
                                // Code "1" maps to "Center", which the getter turns back into "1".
                                cpe.VerticalAlignValue = "Center";
                            }
                            else
                            {
                                // Any other code, such as "3" or an empty value, clears the
                                // alignment, and the getter then emits an empty entry for it.
                                cpe.VerticalAlignValue = "";
                            }
                        }
                        else if (kvp.Key == cpe.ItemComma)
                        {
                            // Thousands Compression Scope
                            cpe.Comma = Int32.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemPrefix)
                        {
                            // 수치 앞에 붙일 단위
                            cpe.Prefix = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemSuffix)
                        {
                            // 수치 뒤에 붙일 단위
                            cpe.Suffix = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemFont)
                        {
                            // 폰트
                            cpe.FontValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemFontSize)
                        {
                            // Font size
                            cpe.FontSizeValue = Int32.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemWeight)
                        {
                            // Bolden
                            cpe.WeightValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemColor)
                        {
                            // Highlight color
                            cpe.ColorValue = ColorToString(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemLocked)
                        {
                            // Protected settings
                            cpe.LockedValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemAllowMinValue)
                        {
                            // 설정한 값보다 값이 작을때 사용 여부
                            cpe.AllowMinValue = Double.Parse(kvp.Value);
                            // Giving a substitution value switches the below-minimum substitution
                            // on. A later ItemAllowMinCanUse pair still overrides this flag, so
                            // the result depends on the order in which ParseParameterText yields
                            // the two keys. A value followed by use=0 ends disabled, while use=0
                            // followed by a value ends enabled.
                            cpe.UseAllowMinValue = 1;
                        }
                        else if (kvp.Key == cpe.ItemAllowMinCanUse)
                        {
                            // 설정한 값보다 값이 작을때 사용 여부
                            cpe.UseAllowMinValue = Int32.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAllowMinBackgroundColor)
                        {
                            // Alternative String Background Color
                            cpe.BackAllowMinValue = ColorToString(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAllowMinFontName)
                        {
                            // Alternative string word
                            cpe.FontAllowMinValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemAllowMinFontSize)
                        {
                            // Alternative string size
                            cpe.SizeAllowMinValue = Int32.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAllowMinFontWeight)
                        {
                            // Bold alternative string
                            cpe.WeightAllowMinValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemAllowMinFontColor)
                        {
                            // Alternative String Highlight Color
                            cpe.ColorAllowMinValue = ColorToString(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAllowMinInvalidMessage)
                        {
                            // 대체할 문자열을 채팅창에서 보여줄지 여부
                            if (kvp.Value == "False" || kvp.Value == "0")
                                cpe.MessageAllowMinValue = 0;
                            else if (kvp.Value == "True" || kvp.Value == "1")
                                cpe.MessageAllowMinValue = 1;
                        }
                        else if (kvp.Key == cpe.ItemMinInvalidMessage)
                        {
                            // 값이 유효하지 않을때 보여줄 채팅창의 문구
                            cpe.MinInvalidMessageValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxValue)
                        {
                            // 설정한 값보다 값이 클때 사용 여부
                            cpe.AllowMaxValue = Double.Parse(kvp.Value);
                            // The maximum side is coupled the same way: an above-maximum
                            // substitution value enables the flag, and only a following
                            // ItemAllowMaxCanUse pair can switch it back off.
                            cpe.UseAllowMaxValue = 1;
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxCanUse)
                        {
                            // 설정한 값보다 값이 클때 사용 여부
                            cpe.UseAllowMaxValue = Int32.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxBackgroundColor)
                        {
                            // Alternative String Background Color
                            cpe.BackAllowMaxValue = ColorToString(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxFontName)
                        {
                            // Alternative string word
                            cpe.FontAllowMaxValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxFontSize)
                        {
                            // Alternative string size
                            cpe.SizeAllowMaxValue = Int32.Parse(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxFontWeight)
                        {
                            // Bold alternative string
                            cpe.WeightAllowMaxValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxFontColor)
                        {
                            // Alternative String Highlight Color
                            cpe.ColorAllowMaxValue = ColorToString(kvp.Value);
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxInvalidMessage)
                        {
                            // 대체할 문자열을 채팅창에서 보여줄지 여부
                            if (kvp.Value == "False" || kvp.Value == "0")
                                cpe.MessageAllowMaxValue = 0;
                            else if (kvp.Value == "True" || kvp.Value == "1")
                                cpe.MessageAllowMaxValue = 1;
                        }
                        else if (kvp.Key == cpe.ItemMaxInvalidMessage)
                        {
                            // 값이 유효하지 않을때 보여줄 채팅창의 문구
                            cpe.MaxInvalidMessageValue = kvp.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    
        /// <summary>
        /// 클러스터 타입
        /// </summary>
        public override ClusterType ClusterType
        {
            // Fixed type tag for this parameter class; it does not depend on any setting.
            get { return ClusterType.InputNumeric; }
        }

        /// <summary>
        /// Only the ParameterText setter assigns this list in this class. It replaces the list on
        /// every set and adds one MakeErrString entry per rejected pair. The constructor leaves it
        /// untouched, so callers should not expect a list until the setter has run.
        /// </summary>
        public override List<string> errorList { get; set; }
        /// <summary>
        /// 숫자 입력형 클러스터의 매개 변수
        /// </summary>
        public override string ParameterText
        {
            // On any range violation this returns the literal string "false" instead of parameter
            // text, so callers must compare against that value rather than expect an exception.
            // Reading the property also has a side effect: when a substitution side is disabled,
            // it clears that side's style fields on cpe, and they stay empty afterwards.
            get
            {
                // 설정한 값보다 값이 작을때의 설정값이 필드의 허용범위 밖이면 에러를 남김
                if (cpe.UseAllowMinValue == 1 && cpe.UseAllowMaxValue == 1)
                {
                    // With both substitutions active, the above-maximum threshold must lie
                    // strictly above the below-minimum one. Equal values such as 50 and 50 already
                    // yield "false".
                    if (cpe.AllowMaxValue <= cpe.AllowMinValue)
                    {
                        // 잘못된 매개변수라는 의미로 false를 반환
                        return "false";
                    }
                }

                // These checks use the stored flags and run before the blanking below, so a
                // disabled side is never range-checked, even if its numbers lie outside the field
                // range.
                if (cpe.UseAllowMinValue == 1)
                {
                    // The below-minimum threshold may not lie under the field minimum. With
                    // MinimumValue 10 and AllowMinValue 5 the result is "false", while 10 and 10
                    // pass. The defaults are both -999999999, so they pass this check.
                    if (cpe.AllowMinValue < cpe.MinimumValue)
                    {
                        // 잘못된 매개변수라는 의미로 false를 반환
                        return "false";
                    }
                }

                // 설정한 값보다 값이 클때의 설정값이 필드의 허용범위 밖이면 에러를 남김
                if (cpe.UseAllowMaxValue == 1)
                {
                    // Mirror check for the upper side: AllowMaxValue may equal MaximumValue but
                    // not exceed it. For example, Maximum 100 with AllowMax 150 returns "false".
                    if (cpe.MaximumValue < cpe.AllowMaxValue)
                    {
                        // 잘못된 매개변수라는 의미로 false를 반환
                        return "false";
                    }
                }

                // 각 변수에 기본값을 세팅
                String allowMinValue = cpe.AllowMinValue.ToString();
                // The numbers are turned into strings here so that a disabled side can be emitted
                // as empty text in place of its value, which the numeric fields themselves could
                // not hold.
                String allowMinValueSizeString = cpe.SizeAllowMinValue.ToString();
                // The message flag is 0 or 1 and is emitted as that digit, one of the forms both
                // parsers accept on read-back.
                String allowMinValueMessageString = cpe.MessageAllowMinValue.ToString();
                // ToString uses the current culture, which matches the culture Double.Parse uses
                // when the text is read back in.
                String allowMaxValue = cpe.AllowMaxValue.ToString();
                String allowMaxValueSizeString = cpe.SizeAllowMaxValue.ToString();
                String allowMaxValueMessageString = cpe.MessageAllowMaxValue.ToString();

                // 설정한 값보다 값이 작을때 사용이 0이면 값들을 초기화
                if (cpe.UseAllowMinValue == 0)
                {
                    // With the below-minimum side off, its value, size and message entries become
                    // empty strings, while the ItemAllowMinCanUse entry still carries the 0 flag.
                    // On read-back, the empty value pair is either rejected by the validator or
                    // throws in Double.Parse and is skipped, so it cannot turn the flag back on.
                    allowMinValue = "";
                    allowMinValueSizeString = "";
                    allowMinValueMessageString = "";

                    // These assignments change the stored fields on cpe, not just the emitted
                    // text. After one read with the flag at 0, the defaults "White", "Arial",
                    // "Normal" and "Black" are gone. If the side is enabled later without
                    // supplying these keys, they are emitted empty.
                    cpe.BackAllowMinValue = "";
                    cpe.FontAllowMinValue = "";
                    cpe.WeightAllowMinValue = "";
                    cpe.ColorAllowMinValue = "";
                    cpe.MinInvalidMessageValue = "";
                }

                // 설정한 값보다 값이 클때 사용 0이면 값들을 초기화
                if (cpe.UseAllowMaxValue == 0)
                {
                    // The above-maximum side is blanked the same way when its flag is 0; its
                    // use-flag entry is still emitted as 0.
                    allowMaxValue = "";
                    allowMaxValueSizeString = "";
                    allowMaxValueMessageString = "";

                    // As on the minimum side, this permanently clears the stored style fields on
                    // cpe, not only the text produced by this read.
                    cpe.BackAllowMaxValue = "";
                    cpe.FontAllowMaxValue = "";
                    cpe.WeightAllowMaxValue = "";
                    cpe.ColorAllowMaxValue = "";
                    cpe.MaxInvalidMessageValue = "";
                }

                // 최대값과 최소값을 비교
                if (!NumericComparison(cpe.MaximumValue, cpe.MinimumValue))
                    // 잘못된 매개변수라는 의미로 false를 반환
                    return "false";

                // 셀렉트 박스로 분리해 놓은 정렬방식을 fx함수에 맞추어 숫자로 변환
                String verticalAlignString = "";
                // The stored names are turned back into the digits the constructor and setter
                // accept: "Top" to "0", "Center" to "1", "Bottom" to "2". Any other stored value,
                // including the empty default, leaves the entry empty.
                if (cpe.VerticalAlignValue == "Top")
                {
                    verticalAlignString = "0";
                }
                else if (cpe.VerticalAlignValue == "Center")
                {
                    verticalAlignString = "1";
                }
                else if (cpe.VerticalAlignValue == "Bottom")
                {
                    // This is the last conversion before the flat array handed to
                    // MakeParameterText. That array alternates key and value over 32 pairs: 14
                    // general settings, then nine for the below-minimum side and nine for the
                    // above-maximum side, each side starting with its use flag.
                    verticalAlignString = "2";
                }

                // 문자열로 변환해서 반환해줍니다.
                return MakeParameterText(new object[]
                {
                    cpe.ItemRequired, cpe.Required,
                    cpe.ItemMaximum, cpe.MaximumValue,
                    cpe.ItemMinimum, cpe.MinimumValue,
                    cpe.ItemDecimal, cpe.Decimal,
                    cpe.ItemAlign, cpe.AlignValue,
                    cpe.ItemVerticalAlignment, verticalAlignString,
                    cpe.ItemComma, cpe.Comma,
                    cpe.ItemPrefix, cpe.Prefix,
                    cpe.ItemSuffix, cpe.Suffix,
                    cpe.ItemFont, cpe.FontValue,
                    cpe.ItemFontSize, cpe.FontSizeValue,
                    cpe.ItemWeight, cpe.WeightValue,
                    cpe.ItemColor, cpe.ColorValue,
                    cpe.ItemLocked, cpe.LockedValue,

                    cpe.ItemAllowMinCanUse, cpe.UseAllowMinValue,
                    cpe.ItemAllowMinValue, allowMinValue,
                    cpe.ItemAllowMinBackgroundColor, cpe.BackAllowMinValue,
                    cpe.ItemAllowMinFontName, cpe.FontAllowMinValue,
                    cpe.ItemAllowMinFontSize, allowMinValueSizeString,
                    cpe.ItemAllowMinFontWeight, cpe.WeightAllowMinValue,
                    cpe.ItemAllowMinFontColor, cpe.ColorAllowMinValue,
                    cpe.ItemAllowMinInvalidMessage, allowMinValueMessageString,
                    cpe.ItemMinInvalidMessage, cpe.MinInvalidMessageValue,

                    cpe.ItemAllowMaxCanUse, cpe.UseAllowMaxValue,
                    cpe.ItemAllowMaxValue, allowMaxValue,
                    cpe.ItemAllowMaxBackgroundColor, cpe.BackAllowMaxValue,
                    cpe.ItemAllowMaxFontName, cpe.FontAllowMaxValue,
                    cpe.ItemAllowMaxFontSize, allowMaxValueSizeString,
                    cpe.ItemAllowMaxFontWeight, cpe.WeightAllowMaxValue,
                    cpe.ItemAllowMaxFontColor, cpe.ColorAllowMaxValue,
                    cpe.ItemAllowMaxInvalidMessage, allowMaxValueMessageString,
                    cpe.ItemMaxInvalidMessage, cpe.MaxInvalidMessageValue
                });
            }
            // Unlike the constructor, this overlays the pairs on the current settings rather than
            // on fresh defaults. Any key missing from the value keeps its previous setting, except
            // vertical alignment, which is reset first. Every pair except prefix, suffix and the
            // two invalid-value messages goes through a ClusterValidation check before it is
            // stored.
            set
            {
                // 수직 정렬 초기화
                cpe.VerticalAlignValue = "";
                // A new list is created per assignment, so errors from an earlier set do not
                // accumulate; it stays empty when every pair is accepted.
                errorList = new List<string>{};
                // 문자열을 Key와 Value로 나누어 리스트에 넣습니다.
                foreach (KeyValuePair<string, string> kvp in ParseParameterText(value))
                {
                    // A value that the validator accepts but the parse still rejects is dropped
                    // silently by the empty catch. Because error entries are added only in the
                    // else branches, such a value does not appear in errorList.
                    try
                    {
                        // 변수명이 순서대로 오지 않으므로 일일이 검사하여 대입
                        if (kvp.Key == cpe.ItemMaximum)
                        {
                            // The validator judges the raw text, and only accepted values reach
                            // Double.Parse. A rejected value keeps the current maximum.
                            if(ClusterValidation.ValidMaximum(kvp.Value)){
                                // 필드의 최대치
                                cpe.MaximumValue = Double.Parse(kvp.Value);
                            }
                            else {
                                // Records the key and the offending value through MakeErrString
                                // and moves on; the remaining pairs are still processed.
                                errorList.Add(MakeErrString(cpe.ItemMaximum, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemMinimum)
                        {
                            // The minimum is validated on its own. Whether it stays below the
                            // maximum is checked only when ParameterText is read, where
                            // NumericComparison decides.
                            if(ClusterValidation.ValidMinimum(kvp.Value)){
                                // 필드의 최소치
                                cpe.MinimumValue = Double.Parse(kvp.Value);
                            }else{
                                // A rejected minimum keeps its current value and is listed as an
                                // error.
                                errorList.Add(MakeErrString(cpe.ItemMinimum, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemDecimal)
                        {
                            // Decimal places are parsed as an integer only after the text has
                            // passed validation.
                            if(ClusterValidation.ValidDecimal(kvp.Value)){
                                // 소숫점 이하 자릿수
                                cpe.Decimal = Int32.Parse(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemDecimal, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemRequired)
                        {
                            // The required flag is stored as the integer parsed from the validated
                            // text.
                            if(ClusterValidation.ValidRequired(kvp.Value)){
                                // 필수 입력 여부
                                cpe.Required = Int32.Parse(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemRequired, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAlign)
                        {
                            // Once accepted, alignment text is stored exactly as given, with no
                            // mapping.
                            if(ClusterValidation.ValidAlign(kvp.Value)){
                                // 텍스트 정렬 방법
                                cpe.AlignValue = kvp.Value;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAlign, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemVerticalAlignment)
                        {
                            // The 0/1/2 mapping used in the constructor applies only after the
                            // validator accepts the code. A rejected code leaves alignment empty,
                            // because of the reset at the top of the setter.
                            if(ClusterValidation.ValidVerticalAlignment(kvp.Value)){
                                // Vertical alignment
                                if (kvp.Value == "0")
                                {
                                    cpe.VerticalAlignValue = "Top";
                                }
                                else if (kvp.Value == "2")
                                {
                                    cpe.VerticalAlignValue = "Bottom";
                                }
                                else if (kvp.Value == "1")
                                {
                                    cpe.VerticalAlignValue = "Center";
                                }
                                else
                                {
                                    // Reached only when the validator accepts a code other than
                                    // "0", "1" or "2"; alignment then stays empty and is emitted
                                    // empty.
                                    cpe.VerticalAlignValue = "";
                                }
                            }else{
                                // A rejected alignment code is listed here, and the alignment
                                // keeps the empty value set at the start of this setter.
                                errorList.Add(MakeErrString(cpe.ItemVerticalAlignment, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemComma)
                        {
                            // The thousands setting is parsed as an integer after validation.
                            if(ClusterValidation.ValidComma(kvp.Value)){
                                // Thousands Compression Scope
                                cpe.Comma = Int32.Parse(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemComma, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemPrefix)
                        {
                            // 수치 앞에 붙일 단위
                            cpe.Prefix = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemSuffix)
                        {
                            // 수치 뒤에 붙일 단위
                            cpe.Suffix = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemFont)
                        {
                            // An accepted font name is stored as given.
                            if(ClusterValidation.ValidFont(kvp.Value)){
                                // 폰트
                                cpe.FontValue = kvp.Value;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemFont, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemFontSize)
                        {
                            // The font size must pass validation and then Int32.Parse; a value
                            // that fails only the parse is skipped without an error entry.
                            if(ClusterValidation.ValidFontSize(kvp.Value)){
                                // Font size
                                cpe.FontSizeValue = Int32.Parse(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemFontSize, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemWeight)
                        {
                            // An accepted weight text is stored as given.
                            if(ClusterValidation.ValidWeight(kvp.Value)){
                                // Bolden
                                cpe.WeightValue = kvp.Value;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemWeight, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemColor)
                        {
                            // The color is stored in the form ColorToString returns rather than as
                            // the raw input, as in the constructor.
                            if(ClusterValidation.ValidColor(kvp.Value)){
                                // Highlight color
                                cpe.ColorValue = ColorToString(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemColor, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemLocked)
                        {
                            // An accepted locked setting is stored as the raw text.
                            if(ClusterValidation.ValidLocked(kvp.Value)){
                                // Protected settings
                                cpe.LockedValue = kvp.Value;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemLocked, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMinValue)
                        {
                            // As in the constructor, an accepted below-minimum value also switches
                            // that substitution on. A rejected one leaves both the value and the
                            // flag unchanged.
                            if(ClusterValidation.ValidAllowMinValue(kvp.Value)){
                                // 설정한 값보다 값이 작을때 사용 여부
                                cpe.AllowMinValue = Double.Parse(kvp.Value);
                                cpe.UseAllowMinValue = 1;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMinValue, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMinCanUse)
                        {
                            // An explicit use flag overrides whatever an earlier ItemAllowMinValue
                            // pair set, so its position relative to that pair decides the final
                            // state.
                            if(ClusterValidation.ValidAllowMinCanUse(kvp.Value)){
                                // 설정한 값보다 값이 작을때 사용 여부
                                cpe.UseAllowMinValue = Int32.Parse(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMinCanUse, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMinBackgroundColor)
                        {
                            // The background color of the below-minimum substitution is converted
                            // by ColorToString once validated.
                            if(ClusterValidation.ValidAllowMinBackgroundColor(kvp.Value)){
                                // Alternative String Background Color
                                cpe.BackAllowMinValue = ColorToString(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMinBackgroundColor, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMinFontName)
                        {
                            // An accepted font name for the below-minimum substitution is stored
                            // as given.
                            if(ClusterValidation.ValidAllowMinFontName(kvp.Value)){
                                // Alternative string word
                                cpe.FontAllowMinValue = kvp.Value;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMinFontName, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMinFontSize)
                        {
                            // The below-minimum substitution font size is parsed as an integer
                            // after validation.
                            if(ClusterValidation.ValidAllowMinFontSize(kvp.Value)){
                                // Alternative string size
                                cpe.SizeAllowMinValue = Int32.Parse(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMinFontSize, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMinFontWeight)
                        {
                            // The below-minimum substitution weight is stored as the accepted
                            // text.
                            if(ClusterValidation.ValidAllowMinFontWeight(kvp.Value)){
                                // Bold alternative string
                                cpe.WeightAllowMinValue = kvp.Value;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMinFontWeight, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMinFontColor)
                        {
                            // The below-minimum substitution color goes through ColorToString like
                            // the other colors.
                            if(ClusterValidation.ValidAllowMinFontColor(kvp.Value)){
                                // Alternative String Highlight Color
                                cpe.ColorAllowMinValue = ColorToString(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMinFontColor, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMinInvalidMessage)
                        {
                            // The accepted values "0" and "1" set the flag.
                            if(ClusterValidation.ValidAllowMinInvalidMessage(kvp.Value)){
                                // 대체할 문자열을 채팅창에서 보여줄지 여부
                                if (kvp.Value == "False" || kvp.Value == "0")
                                    cpe.MessageAllowMinValue = 0;
                                else if (kvp.Value == "True" || kvp.Value == "1")
                                    cpe.MessageAllowMinValue = 1;
                            }else{
                                // The rejected flag text is recorded, and the stored message flag
                                // keeps its previous 0 or 1.
                                errorList.Add(MakeErrString(cpe.ItemAllowMinInvalidMessage, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemMinInvalidMessage)
                        {
                            // 값이 유효하지 않을때 보여줄 채팅창의 문구
                            cpe.MinInvalidMessageValue = kvp.Value;
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxValue)
                        {
                            // An accepted above-maximum value enables that substitution, mirroring
                            // the minimum side.
                            if(ClusterValidation.ValidAllowMaxValue(kvp.Value)){
                                // 설정한 값보다 값이 클때 사용 여부
                                cpe.AllowMaxValue = Double.Parse(kvp.Value);
                                // The flag is set together with the value, so supplying only
                                // ItemAllowMaxValue is enough to enable the substitution.
                                cpe.UseAllowMaxValue = 1;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxValue, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxCanUse)
                        {
                            // This is the explicit flag for the above-maximum side. A later pair
                            // with this key overrides the enabling done by ItemAllowMaxValue.
                            if(ClusterValidation.ValidAllowMaxCanUse(kvp.Value)){
                                // 설정한 값보다 값이 클때 사용 여부
                                cpe.UseAllowMaxValue = Int32.Parse(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxCanUse, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxBackgroundColor)
                        {
                            // The above-maximum background color is converted by ColorToString
                            // once validated.
                            if(ClusterValidation.ValidAllowMaxBackgroundColor(kvp.Value)){
                                // Alternative String Background Color
                                cpe.BackAllowMaxValue = ColorToString(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxBackgroundColor, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxFontName)
                        {
                            // An accepted above-maximum font name is stored as given.
                            if(ClusterValidation.ValidAllowMaxFontName(kvp.Value)){
                                // Alternative string word
                                cpe.FontAllowMaxValue = kvp.Value;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxFontName, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxFontSize)
                        {
                            // The above-maximum font size is parsed as an integer after
                            // validation.
                            if(ClusterValidation.ValidAllowMaxFontSize(kvp.Value)){
                                // Alternative string size
                                cpe.SizeAllowMaxValue = Int32.Parse(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxFontSize, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxFontWeight)
                        {
                            // The above-maximum weight is stored as the accepted text.
                            if(ClusterValidation.ValidAllowMaxFontWeight(kvp.Value)){
                                // Bold alternative string
                                cpe.WeightAllowMaxValue = kvp.Value;
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxFontWeight, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxFontColor)
                        {
                            // The above-maximum color goes through ColorToString like the other
                            // colors.
                            if(ClusterValidation.ValidAllowMaxFontColor(kvp.Value)){
                                // Alternative String Highlight Color
                                cpe.ColorAllowMaxValue = ColorToString(kvp.Value);
                            }else{
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxFontColor, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemAllowMaxInvalidMessage)
                        {
                            // The accepted values "0" and "1" set the flag.
                            if(ClusterValidation.ValidAllowMaxInvalidMessage(kvp.Value)){
                                // 대체할 문자열을 채팅창에서 보여줄지 여부
                                if (kvp.Value == "False" || kvp.Value == "0")
                                    cpe.MessageAllowMaxValue = 0;
                                else if (kvp.Value == "True" || kvp.Value == "1")
                                    cpe.MessageAllowMaxValue = 1;
                            }else{
                                // A rejected above-maximum message flag is recorded, and the
                                // stored flag keeps its previous value.
                                errorList.Add(MakeErrString(cpe.ItemAllowMaxInvalidMessage, kvp.Value));
                            }
                        }
                        else if (kvp.Key == cpe.ItemMaxInvalidMessage)
                        {
                            // 값이 유효하지 않을때 보여줄 채팅창의 문구
                            cpe.MaxInvalidMessageValue = kvp.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}

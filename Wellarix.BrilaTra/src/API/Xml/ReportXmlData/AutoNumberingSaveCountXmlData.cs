/*
 * Wraps a 'saveCount' XML element that holds an optional digit count and an optional zero-padding
 * flag for auto-numbering. Digit and ZeroPadding read the XML on each access and treat a missing
 * or empty element as absent, giving null or false, and ZeroPadding reads false whenever Digit is
 * absent. The validators enforce the same rules with report XML exceptions: a present digit must
 * be an integer of at least MinimumDigit, and a present zeroPadding must be '0' or '1', with '1'
 * requiring a digit. Run ThrowExceptionIfInvalid before reading the properties, because the
 * getters parse without these checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.API.Xml.ReportXmlData
{
    /// <summary>
    /// <para>This class serializes 'saveCount' element in AutoNumbering report definition XML </para>
    /// <para>and represents them as attributes.</para>
    /// </summary>
    public class AutoNumberingSaveCountXmlData
    {
        /// <summary>
        /// 要素名定義
        /// </summary>
        public static class ElementName
        {
            /// <summary>
            /// 桁数
            /// </summary>
            public static readonly string Digit = "digit";

            /// <summary>
            /// ゼロ埋め
            /// </summary>
            public static readonly string ZeroPadding = "zeroPadding";
        }

        /// <summary>
        /// The smallest digit count ThrowExceptionIfDigitIsInvalid accepts, so '0' or a negative
        /// value is rejected.
        /// </summary>
        public static readonly int MinimumDigit = 1;

        public static readonly string ZeroPaddingDisabled = "0";

        public static readonly string ZeroPaddingEnabled = "1";

        /// <summary>
        /// Holds the only accepted zeroPadding texts; any other text fails
        /// ThrowExceptionIfZeroPaddingIsInvalid, and the ZeroPadding getter's indexer would throw
        /// KeyNotFoundException for it.
        /// </summary>
        private static readonly Dictionary<string, bool> zeroPaddingMap = new Dictionary<string, bool>()
        {
            { ZeroPaddingDisabled, false },
            { ZeroPaddingEnabled, true },
        };

        /// <summary>
        /// <para>存在チェックを行うトップ要素</para>
        /// <para>This property must be 'saveCount' element.</para>
        /// </summary>
        private readonly XElement xSaveCount;

        /// <summary>
        /// Constructor
        /// <para>Null not allowed in parameter.</para>
        /// <para>Exception occurrence if requirements are not satisfied.</para>
        /// <para>requirements: Parameter is 'saveCount' element and not null.</para>
        /// </summary>
        /// <param name="xSaveCount"></param>
        public AutoNumberingSaveCountXmlData(XElement xSaveCount)
        {
            if (xSaveCount == null)
                throw new ArgumentNullException(nameof(xSaveCount));
            // Only the local name is checked, so a 'saveCount' element in any namespace is
            // accepted.
            if (xSaveCount.Name.LocalName != "saveCount")
                throw new ArgumentException("This is not 'saveCount' element.", nameof(xSaveCount));

            this.xSaveCount = xSaveCount;
        }

        /// <summary>
        /// 桁数
        /// </summary>
        public int? Digit
        {
            get
            {
                // Missing and empty elements both mean no digit, but whitespace-only text is not
                // empty and reaches int.Parse, which rejects it.
                if (this.xSaveCount.Element(ElementName.Digit) == null ||
                    string.IsNullOrEmpty(this.xSaveCount.Element(ElementName.Digit).Value))
                {
                    return null;
                }
                else
                {
                    return int.Parse(this.xSaveCount.Element(ElementName.Digit).Value);
                }
            }
        }

        /// <summary>
        /// ゼロ埋め
        /// </summary>
        public bool ZeroPadding
        {
            get
            {
                // Without a Digit the flag reads false even when the element holds '1', which
                // matches the validator rejecting '1' when no digit is given.
                if (false == this.Digit.HasValue ||
                    this.xSaveCount.Element(ElementName.ZeroPadding) == null ||
                    string.IsNullOrEmpty(this.xSaveCount.Element(ElementName.ZeroPadding).Value))
                {
                    return false;
                }
                else
                {
                    return zeroPaddingMap[this.xSaveCount.Element(ElementName.ZeroPadding).Value];
                }
            }
        }

        /// <summary>
        /// Throw exception if request value is invalid.
        /// </summary>
        public void ThrowExceptionIfInvalid()
        {
            this.ThrowExceptionIfDigitIsInvalid();
            this.ThrowExceptionIfZeroPaddingIsInvalid();
        }

        /// <summary>
        /// Throw exception if Digit is invalid.
        /// </summary>
        public void ThrowExceptionIfDigitIsInvalid()
        {
            int digit;

            var xDigit = xSaveCount.Element(ElementName.Digit);
            // An absent or empty digit is valid and only present text is checked, so '3' passes,
            // '0' fails the minimum and 'abc' fails parsing.
            if (xDigit != null && false == string.IsNullOrEmpty(xDigit.Value))
            {
                if (false == int.TryParse(xDigit.Value, out digit))
                {
                    throw new ReportXmlInvalidValueException(xDigit);
                }
                else if (digit < MinimumDigit)
                {
                    var message = $"'{AutoNumberingXmlData.ElementName.SaveCount}/{ElementName.Digit}' must be and over '{MinimumDigit}'.";
                    throw new ReportXmlInvalidValueException(message);
                }
            }
        }

        /// <summary>
        /// Throw exception if zeroPadding is invalid.
        /// </summary>
        public void ThrowExceptionIfZeroPaddingIsInvalid()
        {
            var xZeroPadding = xSaveCount.Element(ElementName.ZeroPadding);
            if (xZeroPadding != null && false == string.IsNullOrEmpty(xZeroPadding.Value))
            {
                // Texts are compared exactly, so ' 1' or 'true' fail.
                if (false == zeroPaddingMap.Keys.Contains(xZeroPadding.Value))
                {
                    throw new ReportXmlInvalidValueException(xZeroPadding);
                }
                else if (xZeroPadding.Value == ZeroPaddingEnabled && this.Digit.HasValue == false)
                {
                    throw new ReportXmlInvalidValueException($"if '{AutoNumberingXmlData.ElementName.SaveCount}/{ElementName.ZeroPadding}' is '{ZeroPaddingEnabled}', '{AutoNumberingXmlData.ElementName.SaveCount}/{ElementName.Digit}' is required.");
                }
            }
        }
    }
}

/*
 * Checks request parameters and uploaded files against rules and records a readable remark in the
 * inherited errorRemarks collection for each failure. A caller builds one instance over a request,
 * or over a parameter collection and a file collection. It then calls any number of the boolean
 * check methods, each of which returns whether its own rule held, and finally calls Result. Result
 * turns the collected remarks into error code 2, or 0 when there are none, before handing off to
 * the base class. Checks never stop the caller, so one Result can report every problem found.
 * Value checks return false with no remark when the parameter is missing or empty, so only the
 * Required methods report absence.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;

namespace Wellarix.BrilaTra.API.Validation
{
    public class RequestParameterValidator : Validator
    {
        // Posted parameters
        private readonly NameValueCollection parameters;
        /// <summary>
        /// Uploaded files are read only by the RequiredFile overloads; every other check reads
        /// parameters.
        /// </summary>
        private readonly HttpFileCollection files;


        // Constructor
        public RequestParameterValidator(HttpRequest request)
        {
            errorName = "Invalid Parameter";
            // Params merges query string, form, cookies and server variables, so a field can be
            // satisfied by any of those sources.
            parameters = request.Params;
            files = request.Files;
        }

        /// <summary>
        /// Lets the checks run over collections that are not tied to a live request; each
        /// collection is only read through its indexer.
        /// </summary>
        public RequestParameterValidator(NameValueCollection parameters, HttpFileCollection files)
        {
            errorName = "Invalid Parameter";
            this.parameters = parameters;
            this.files = files;
        }


        // Override
        public override ValidationResult Result()
        {
            // The code is set before base.Result runs, so the base sees 2 when any check added a
            // remark; a check that returned false without a remark leaves it at 0.
            errorCode = errorRemarks.Any() ? 2 : 0;
            return base.Result();
        }


        // Parameter Validation
        public bool RequiredParameter(string field)
        {
            // IsNullOrEmpty treats a missing key and a blank value alike, but a value of one space
            // still passes.
            if (string.IsNullOrEmpty(parameters[field]))
            {
                errorRemarks.Add($"'{field}' is required.");
                return false;
            }

            return true;
        }

        public bool RequiredEitherParameters(string primaryField, string secondaryField)
        {
            return RequiredAnyParameters(new[] { primaryField, secondaryField });
        }

        public bool RequiredAnyParameters(params string[] fields)
        {
            // The check fails only when every listed field is empty; one non-empty field is enough
            // to pass.
            var empties = fields.Where(field => string.IsNullOrEmpty(parameters[field]));
            if (empties.Count() == fields.Count())
            {
                // Three or more fields are all listed in the remark, and exactly two use the
                // either/or wording.
                if (fields.Count() >= 3)
                {
                    errorRemarks.Add($"It is required any of '{string.Join("', '", fields)}'.");
                    return false;
                }
                else if (fields.Count() == 2)
                {
                    errorRemarks.Add($"It is required either of '{fields.ElementAt(0)}' or '{fields.ElementAt(1)}'.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Passes when the primary field is set, or when every secondary field is set. Example:
        /// primary empty, secondary 'a' set and 'b' empty leaves one empty, so a remark is added
        /// and false returned.
        /// </summary>
        public bool RequiredEitherParameters(string primaryField, IEnumerable<string> secondaryFields)
        {
            var empties = secondaryFields.Where(field => string.IsNullOrEmpty(parameters[field]));
            if (string.IsNullOrEmpty(parameters[primaryField]) && empties.Any())
            {
                errorRemarks.Add($"It is required either '{primaryField}' or all of '{string.Join("', '", secondaryFields)}'.");
                return false;
            }

            return true;
        }

        public bool RequiredFile(string field)
        {
            // The indexer yields null for a name that was not uploaded, and a zero-length file
            // also counts as missing.
            if (files[field] == null || files[field].ContentLength == 0)
            {
                errorRemarks.Add($"'{field}' is required.");
                return false;
            }

            return true;
        }

        public bool RequiredFile(int index)
        {
            if (files[index] == null)
            {
                errorRemarks.Add($"File at index '{index}' is required.");
                return false;
            }

            return true;
        }

        public bool RequiredFile()
        {
            // Count is tested first so that files[0] is read only when at least one file exists;
            // only the first file's length is checked.
            if (files.Count == 0 || files[0].ContentLength == 0)
            {
                errorRemarks.Add($"File upload is required.");
                return false;
            }

            return true;
        }

        public bool SpecifiedValue<T>(string field, IEnumerable<T> rightValues)
        {
            if (string.IsNullOrEmpty(parameters[field]))
            {
                return false;
            }

            // Allowed values are compared as their ToString text with exact, case-sensitive
            // matching, so for an enum the parameter must hold the member name, e.g. 'Active', not
            // its number.
            var strings = rightValues.Select(value => value.ToString());
            if (!strings.Contains(parameters[field]))
            {
                // The wording depends on how many values are allowed: one, two, or three or more,
                // which are all listed.
                if (strings.Count() == 1)
                {
                    var value = strings.FirstOrDefault();
                    errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be '{value}'.");
                }
                else if (strings.Count() == 2)
                {
                    var first = strings.First();
                    var second = strings.Last();
                    errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be either '{first}' or '{second}'.");
                }
                else
                {
                    errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be one of the following: '{string.Join("', '", rightValues)}'.");
                }

                return false;
            }

            return true;
        }

        public bool SpecifiedValue<TSource>(string field, System.Collections.IEnumerable rightValues)
        {
            // Cast lets a non-generic sequence, such as the array from Enum.GetValues, be used; an
            // element that is not a TSource throws InvalidCastException when the sequence is
            // enumerated.
            return SpecifiedValue<TSource>(field, rightValues.Cast<TSource>());
        }

        public bool SpecifiedValues<T>(string field, char delimiter, IEnumerable<T> rightValues)
        {
            if (string.IsNullOrEmpty(parameters[field]))
            {
                return false;
            }

            var valid = true;
            var strings = rightValues.Select(value => value.ToString());
            // Each token is checked and the loop continues after a failure, so every bad token
            // gets its own remark. Example: 'a,,c' split on ',' with allowed {a, b} adds remarks
            // for '' and 'c'.
            foreach (var tags in parameters[field].Split(delimiter))
            {
                if (!strings.Contains(tags))
                {
                    // There is no single-value wording here, so one allowed value is shown in the
                    // list form.
                    if (strings.Count() == 2)
                    {
                        var first = strings.First();
                        var second = strings.Last();
                        errorRemarks.Add($"Invalid value '{tags}' specified for '{field}'. It must be either '{first}' or '{second}'.");
                    }
                    else
                    {
                        errorRemarks.Add($"Invalid value '{tags}' specified for '{field}'. It must be one of the following: '{string.Join("', '", rightValues)}'.");
                    }

                    valid = false;
                }
            }

            return valid;
        }

        public bool SpecifiedValue<T>(string field, T rightValue)
        {
            if (string.IsNullOrEmpty(parameters[field]))
            {
                return false;
            }

            // Comparison is on the exact ToString text and is case-sensitive.
            if (parameters[field] != rightValue.ToString())
            {
                errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be '{rightValue}'.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sign constraint for IntegerValue and IntegerValues; All accepts any text that parses as
        /// an int.
        /// </summary>
        public enum IntegerRange
        {
            All = 0,
            Positive = 1,
            Negative = 2,
            NonPositive = 3,
            NonNegative = 4
        }

        public bool IntegerValue(string field, IntegerRange range = IntegerRange.All)
        {
            if (string.IsNullOrEmpty(parameters[field]))
            {
                return false;
            }

            // TryParse uses the current culture and allows surrounding whitespace and a leading
            // sign; text outside the int range, such as '3000000000', fails to parse and is
            // reported under the requested range.
            var result = int.TryParse(parameters[field], out var number);
            switch (range)
            {
                case IntegerRange.Positive:
                    // Example: '0' fails Positive but passes both NonNegative and NonPositive.
                    if (!result || number <= 0)
                    {
                        errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be a positive integer.");
                        return false;
                    }

                    break;
                case IntegerRange.Negative:
                    if (!result || number >= 0)
                    {
                        errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be a negative integer.");
                        return false;
                    }

                    break;
                case IntegerRange.NonPositive:
                    if (!result || number > 0)
                    {
                        errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be a non-positive integer.");
                        return false;
                    }

                    break;
                case IntegerRange.NonNegative:
                    if (!result || number < 0)
                    {
                        errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be a non-negative integer.");
                        return false;
                    }

                    break;
                default:
                    if (!result)
                    {
                        errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be an integer.");
                        errorRemarks.Add($"'{field}' must be an integer.");
                        return false;
                    }
                    break;
            }

            return true;
        }

        public bool IntegerValues(string field, char separator = ',', IntegerRange range = IntegerRange.All)
        {
            if (string.IsNullOrEmpty(parameters[field]))
            {
                return false;
            }

            var valid = true;
            var values = parameters[field].Split(separator);
            // Every token is parsed and checked so that all failures are collected. Example:
            // '5,-2,x' with Positive adds remarks for '-2' and 'x' and returns false.
            foreach (var value in values)
            {
                var result = int.TryParse(value, out var number);
                switch (range)
                {
                    case IntegerRange.Positive:
                        if (!result || number <= 0)
                        {
                            errorRemarks.Add($"Invalid value '{value}' specified for '{field}'. It must be a positive integer.");
                            valid = false;
                        }
                        break;
                    case IntegerRange.Negative:
                        if (!result || number >= 0)
                        {
                            errorRemarks.Add($"Invalid value '{value}' specified for '{field}'. It must be a negative integer.");
                            valid = false;
                        }
                        break;
                    case IntegerRange.NonPositive:
                        if (!result || number > 0)
                        {
                            errorRemarks.Add($"Invalid value '{value}' specified for '{field}'. It must be a non-positive integer.");
                            valid = false;
                        }
                        break;
                    case IntegerRange.NonNegative:
                        if (!result || number < 0)
                        {
                            errorRemarks.Add($"Invalid value '{value}' specified for '{field}'. It must be a non-negative integer.");
                            valid = false;
                        }
                        break;
                    default:
                        if (!result)
                        {
                            errorRemarks.Add($"Invalid value '{value}' specified for '{field}'. It must be an integer.");
                            valid = false;
                        }

                        break;
                }
            }

            return valid;
        }

        public bool DateValueInFormat(string field, string format)
        {
            if (string.IsNullOrEmpty(parameters[field]))
            {
                return false;
            }

            // The value must match the format exactly under the invariant culture, and with
            // DateTimeStyles.None any leading or trailing whitespace makes it fail; the parsed
            // date itself is discarded.
            if (!DateTime.TryParseExact(parameters[field], format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var _))
            {
                errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be in format '{format}'.");
                return false;
            }

            return true;
        }

        public bool DateValueInFormats(string field, string[] formats)
        {
            if (string.IsNullOrEmpty(parameters[field]))
            {
                return false;
            }

            // The value passes if it matches any one of the formats.
            if (!DateTime.TryParseExact(parameters[field], formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var _))
            {
                errorRemarks.Add($"Invalid value '{parameters[field]}' specified for '{field}'. It must be in one of the following formats: '{string.Join("', '", formats)}'.");
                return false;
            }

            return true;
        }
    }
}

/*
 * Converts identifiers between Pascal, camel, snake and kebab case. The four To* entry points
 * classify the input with GetCaseStyle and dispatch to a pair-specific converter. Each pair
 * converter re-checks its own source style with the matching Is* regex and throws
 * ArgumentException on a mismatch. The regexes alone define the styles: ASCII letters only, with
 * digits allowed at the end of each word. Empty strings, leading digits and mixed separators are
 * therefore Incorrect and throw.
 */
using System;
using System.Text.RegularExpressions;

namespace Wellarix.BrilaTra.API.Utility
{
    public static class CaseStyleConverter
    {
        /// <summary>
        /// Incorrect marks input that matches none of the four patterns, and every entry point
        /// throws for it.
        /// </summary>
        private enum CaseStyle
        {
            PascalCase,
            CamelCase,
            SnakeCase,
            KebabCase,
            Incorrect
        }

        public static string ToPascal(string value)
        {
            switch (GetCaseStyle(value))
            {
                case CaseStyle.PascalCase:
                    return value;
                case CaseStyle.CamelCase:
                    return ToPascalFromCamel(value);
                case CaseStyle.SnakeCase:
                    return ToPascalFromSnake(value);
                case CaseStyle.KebabCase:
                    return ToPascalFromKebab(value);
                case CaseStyle.Incorrect:
                    throw new ArgumentException();
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToCamel(string value)
        {
            switch (GetCaseStyle(value))
            {
                case CaseStyle.PascalCase:
                    return ToCamelFromPascal(value);
                case CaseStyle.CamelCase:
                    return value;
                case CaseStyle.SnakeCase:
                    return ToCamelFromSnake(value);
                case CaseStyle.KebabCase:
                    return ToCamelFromKebab(value);
                case CaseStyle.Incorrect:
                    throw new ArgumentException();
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToSnake(string value)
        {
            switch (GetCaseStyle(value))
            {
                case CaseStyle.PascalCase:
                    return ToSnakeFromPascal(value);
                case CaseStyle.CamelCase:
                    return ToSnakeFromCamel(value);
                case CaseStyle.SnakeCase:
                    return value;
                case CaseStyle.KebabCase:
                    return ToSnakeFromKebab(value);
                case CaseStyle.Incorrect:
                    throw new ArgumentException();
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToKebab(string value)
        {
            switch (GetCaseStyle(value))
            {
                case CaseStyle.PascalCase:
                    return ToKebabFromPascal(value);
                case CaseStyle.CamelCase:
                    return ToKebabFromCamel(value);
                case CaseStyle.SnakeCase:
                    return ToKebabFromSnake(value);
                case CaseStyle.KebabCase:
                    return value;
                case CaseStyle.Incorrect:
                    throw new ArgumentException();
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToPascalFromCamel(string value)
        {
            if (!IsCamel(value)) throw new ArgumentException();
            return Regex.Replace(value, "^[a-z]", m => m.Value.ToUpper());
        }

        /// <summary>
        /// Declared with this, so it can also be called as an extension, as in
        /// "user_id".ToPascalFromSnake(). "^[a-z]" uppercases the u and "_[a-z]" uppercases "_i",
        /// giving "User_Id"; dropping the underscores then gives "UserId".
        /// </summary>
        public static string ToPascalFromSnake(this string value)
        {
            if (!IsSnake(value)) throw new ArgumentException();
            return Regex.Replace(value, "^[a-z]|_[a-z]", m => m.Value.ToUpper()).Replace("_", "");
        }

        public static string ToPascalFromKebab(string value)
        {
            if (!IsKebab(value)) throw new ArgumentException();
            return Regex.Replace(value, "^[a-z]|-[a-z]", m => m.Value.ToUpper()).Replace("-", "");
        }

        public static string ToCamelFromPascal(string value)
        {
            if (!IsPascal(value)) throw new ArgumentException();
            return Regex.Replace(value, "^[A-Z]", m => m.Value.ToLower());
        }

        public static string ToCamelFromSnake(string value)
        {
            if (!IsSnake(value)) throw new ArgumentException();
            // "user_id" becomes "user_Id" and then "userId". The first letter is untouched because
            // only letters that follow an underscore match.
            return Regex.Replace(value, "_[a-z]", m => m.Value.ToUpper()).Replace("_", "");
        }

        public static string ToCamelFromKebab(string value)
        {
            if (!IsKebab(value)) throw new ArgumentException();
            return Regex.Replace(value, "-[a-z]", m => m.Value.ToUpper()).Replace("-", "");
        }

        public static string ToSnakeFromPascal(string value)
        {
            if (!IsPascal(value)) throw new ArgumentException();
            // Every capital gets a leading underscore, so the first capital produces a stray
            // underscore that Substring(1) removes: "UserId" becomes "_user_id", then "user_id".
            // Runs of capitals split per letter, so "ABC" becomes "a_b_c".
            return Regex.Replace(value, "[A-Z]", m => "_" + m.Value.ToLower()).Substring(1);
        }

        public static string ToSnakeFromCamel(string value)
        {
            if (!IsCamel(value)) throw new ArgumentException();
            // Camel input starts lowercase, so no leading underscore appears and no Substring is
            // needed: "userId" becomes "user_id".
            return Regex.Replace(value, "[A-Z]", m => "_" + m.Value.ToLower());
        }

        public static string ToSnakeFromKebab(string value)
        {
            if (!IsKebab(value)) throw new ArgumentException();
            return value.Replace("-", "_");
        }

        public static string ToKebabFromPascal(string value)
        {
            if (!IsPascal(value)) throw new ArgumentException();
            // Follows the same trace as Pascal to snake, but with hyphens: "UserId" becomes
            // "-user-id", then "user-id".
            return Regex.Replace(value, "[A-Z]", m => "-" + m.Value.ToLower()).Substring(1);
        }

        public static string ToKebabFromCamel(string value)
        {
            if (!IsCamel(value)) throw new ArgumentException();
            return Regex.Replace(value, "[A-Z]", m => "-" + m.Value.ToLower());
        }

        public static string ToKebabFromSnake(string value)
        {
            if (!IsSnake(value)) throw new ArgumentException();
            return value.Replace("_", "-");
        }

        private static CaseStyle GetCaseStyle(string value)
        {
            // Order matters where the patterns overlap. A single lowercase word such as "name"
            // matches camel, snake and kebab but is reported as camel. ToSnake("name") therefore
            // goes through ToSnakeFromCamel and returns the word unchanged.
            if (IsPascal(value)) return CaseStyle.PascalCase;
            else if (IsCamel(value)) return CaseStyle.CamelCase;
            else if (IsSnake(value)) return CaseStyle.SnakeCase;
            else if (IsKebab(value)) return CaseStyle.KebabCase;
            else return CaseStyle.Incorrect;
        }

        private static bool IsPascal(string value)
        {
            // Accepts one or more words, each made of a capital, optional lowercase letters and
            // optional digits. "Item2Name" matches, and "ABC" matches as three one-letter words.
            // The empty string fails because at least one word is required.
            return Regex.IsMatch(value, "^(?:[A-Z][a-z]*[0-9]*)+$");
        }

        private static bool IsCamel(string value)
        {
            // Accepts a lowercase lead word followed by any number of capitalised words, with
            // digits allowed at the end of each word, as in "item2Name".
            return Regex.IsMatch(value, "^[a-z]+[0-9]*(?:[A-Z][a-z]*[0-9]*)*$");
        }

        private static bool IsSnake(string value)
        {
            // Accepts lowercase words joined by single underscores. A leading, trailing or doubled
            // underscore fails, as do uppercase letters.
            return Regex.IsMatch(value, "^[a-z]+[0-9]*(?:_[a-z]+[0-9]*)*$");
        }

        private static bool IsKebab(string value)
        {
            return Regex.IsMatch(value, "^[a-z]+[0-9]*(?:-[a-z]+[0-9]*)*$");
        }
    }
}

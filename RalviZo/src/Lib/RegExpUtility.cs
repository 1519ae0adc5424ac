/*
 * Wraps the sheet name before '!' in single quotes when it begins like an R1C1 address, in half-
 * or full-width letters and digits, so R1C1!A1 becomes 'R1C1'!A1.
 */
using System;
using System.Text.RegularExpressions;

namespace RalviZo.Lib
{
    public class RegExpUtility
    {
        public static String EscapeR1C1(String source)
        {
            String dest = source;
            Regex r = new Regex(@"^[RCrcＲＣｒｃ]+[0-9０-９]+.*!");
            if (r.IsMatch(source))
            {
                string sheetName = source.Substring(0, source.IndexOf('!'));
                String objRef = source.Substring(source.IndexOf('!'), source.Length - source.IndexOf('!'));
                dest = @"'" + sheetName + @"'" + objRef;
            }
            return dest;
        }
    }
}

/*
 * Plain pair of Type and Value strings, both starting empty rather than null.
 */
using System;

namespace LibConMas.ImageDb
{
    public class NameParts
    {
        public NameParts()
        {
            Type = "";
            Value = "";
        }
        public string Type { get; set; }
        public string Value { get; set; }
    }
}

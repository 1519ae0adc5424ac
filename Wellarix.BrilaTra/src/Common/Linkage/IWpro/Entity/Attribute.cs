/*
 * JSON shapes for an IWpro attribute: an id and a list of wrapped string values, mapped to
 * Newtonsoft.Json property names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro.Entity
{
    [JsonObject]
    public class Attribute
    {
        [JsonProperty("attributeId")]
        public string AttributeId { get; set; }
        [JsonProperty("attributeValue")]
        public IList<AttributeValue> AttributeValue { get; set; }
    }
    /// <summary>
    /// One entry of Attribute.AttributeValue, holding its value as a string.
    /// </summary>
    [JsonObject]
    public class AttributeValue
    {
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}

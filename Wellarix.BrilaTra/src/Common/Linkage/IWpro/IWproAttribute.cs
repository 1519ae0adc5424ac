/*
 * JSON form of one attribute sent to IWpro. Value starts as an empty list, so callers can add to
 * it without a null check.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro
{
    [JsonObject]
    public class IWproAttribute
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("value")]
        public IList<object> Value { get; set; } = new List<object>();

        public IWproAttribute() { }
    }
}

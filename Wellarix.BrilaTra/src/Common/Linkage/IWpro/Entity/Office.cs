using Newtonsoft.Json;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro.Entity
{
    /// <summary>
    /// IWpro の官署(オフィス)
    /// </summary>
    [JsonObject]
    public class Office
    {
        [JsonProperty("officeId")]
        public int OfficeId { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}

/*
 * JSON shape of a cabinet, mapped by Newtonsoft.Json: office and cabinet ids as public fields,
 * plus the cabinet's list of attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro.Entity
{
    [JsonObject]
    public class Cabinet
    {
        [JsonProperty("officeId")]
        public int OfficeId;
        [JsonProperty("cabinetId")]
        public int CabinetId;
        [JsonProperty("attributes")]
        public IList<Attribute> Attributes { get; set; }
    }
}

/*
 * Holds one named part of an address from a JSON source, with its type and administrative type
 * plus long and short forms of the name.
 */
using System;

using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
    public class AddressComponent
    {
        [JsonProperty("gis{_id")]
        public string GisId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("administrative_type")]
        public string AdministrativeType { get; set; }

        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }
    }
}

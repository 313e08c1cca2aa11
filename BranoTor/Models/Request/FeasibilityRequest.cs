/*
 * Sends a map position with a category filter, serialized under lower-case and snake_case JSON
 * names.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Request
{
    public class FeasibilityRequest
    {
        [JsonProperty("latitude")]
        public double Latitude { get; set; }
        [JsonProperty("longitude")]
        public double Longitude { get; set; }
        [JsonProperty("filter_category")]
        public string FilterCategory { get; set; }
    }
}

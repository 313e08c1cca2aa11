/*
 * Geocode reply with a status and a list of results; GeoService uses only the first result.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BranoTor.Models.Response
{
    public class GeoCodeHttpResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("results")]
        public List<GeoCodeResponse> Results { get; set; }
    }
}

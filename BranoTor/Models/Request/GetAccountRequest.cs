/*
 * Carries an account search type and term; the system field is read-only and always serialized
 * with a fixed value.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Request
{
    public class GetAccountRequest
    {
        [JsonProperty("searchType")]
        public string SearchType { get; set; }
        [JsonProperty("searchTerm")]
        public string SearchTerm { get; set; }
        [JsonProperty("system")]
        public string System { get => "MII"; }
    }
}

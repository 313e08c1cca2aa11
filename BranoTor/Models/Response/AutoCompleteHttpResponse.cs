/*
 * Autocomplete reply returned as is by GeoService: a status string and the predictions list,
 * mapped to AutoComplete items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BranoTor.Models.Response
{
    public class AutoCompleteHttpResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("predictions")]
        public List<AutoComplete> AutoComplete { get; set; }
    }
}

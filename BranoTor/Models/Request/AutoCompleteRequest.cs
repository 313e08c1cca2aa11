/*
 * Query text for the autocomplete endpoint, under the JSON name query.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Request
{
    public class AutoCompleteRequest
    {
        [JsonProperty("query")]
        public string Query { get; set; }
    }
}

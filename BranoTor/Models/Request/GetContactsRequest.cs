/*
 * Asks for the contacts under one reporting account id.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Request
{
    public class GetContactsRequest
    {
        [JsonProperty("reportingAccountId")]
        public string ReportingAccountId { get; set; }
    }
}

/*
 * Carries the search fields for one account's details, by name, account number, registration
 * number and physical address name, under camelCase JSON names.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Request
{
    public class GetAccountDetailRequest
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("accountNumber")]
        public string AccountNumber { get; set; }
        [JsonProperty("registrationNumber")]
        public string RegistrationNumber { get; set; }
        [JsonProperty("addressPhysicalName")]
        public string AddressPhysicalName { get; set; }
    }
}

/*
 * Carries the fields sent to create or update a contact tied to an account by number and id,
 * serialized under camelCase JSON names; Email is sent as emailAddress, and identity is given as a
 * type, a number and an issuing country.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Request
{
    public class CreateOrUpdateContactRequest
    {
        [JsonProperty("accountNumber")]
        public string AccountNumber { get; set; }
        [JsonProperty("accountId")]
        public string AccountId { get; set; }
        [JsonProperty("contactNumber")]
        public string ContactNumber { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("emailAddress")]
        public string Email { get; set; }
        [JsonProperty("cellularPhone")]
        public string CellularPhone { get; set; }
        [JsonProperty("idType")]
        public string IdType { get; set; }
        [JsonProperty("idNumber")]
        public string IdNumber { get; set; }
        [JsonProperty("idCountry")]
        public string IdCountry { get; set; }
        [JsonProperty("gender")]
        public string Gender { get; set; }
        [JsonProperty("jobTitle")]
        public string JobTitle { get; set; }
    }
}

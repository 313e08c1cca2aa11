/*
 * Account details posted by AccountService.CreateOrUpdateAccount to the customer endpoint.
 * JsonProperty maps each property to a camel-case JSON name. Postal address parts travel as
 * separate fields, while the physical address is a single name field.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Request
{
    public class CreateOrUpdateAccountRequest
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("registrationNumber")]
        public string RegistrationNumber { get; set; }
        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }
        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }
        [JsonProperty("addressPostalCode")]
        public string AddressPostalCode { get; set; }
        [JsonProperty("addressPostalStreet")]
        public string AddressPostalStreet { get; set; }
        [JsonProperty("addressPostalCity")]
        public string AddressPostalCity { get; set; }
        [JsonProperty("addressPostalProvince")]
        public string AddressPostalProvince { get; set; }
        [JsonProperty("addressPostalCountry")]
        public string AddressPostalCountry { get; set; }
        [JsonProperty("addressPhysicalName")]
        public string AddressPhysicalName { get; set; }
        /// <summary>
        /// Type defaults to SME/SOHO/Individual when the caller does not set it, so a request built
        /// with only the other values still carries a type.
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; } = "SME/SOHO/Individual";
    }
}

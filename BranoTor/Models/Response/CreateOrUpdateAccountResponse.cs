/*
 * Identifiers returned after an account is created or updated, read from the first
 * AccountLoadCustomerResponse entry.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Response
{
    public class CreateOrUpdateAccountResponse
    {
        public string ServiceAccountId { get; set; }
        public string AccountId { get; set; }
        public string BillingAccountId { get; set; }
        public string ContactId { get; set; }
        /// <summary>
        /// The reply names this field Address_spcId, so the attribute maps it onto AddressSpecId;
        /// the other properties rely on matching their JSON names.
        /// </summary>
        [JsonProperty("Address_spcId")]
        public string AddressSpecId { get; set; }
        public string BillingAccountNumber { get; set; }
        public string ServiceAccountNumber { get; set; }
        public string ContactNumber { get; set; }
        public string AccountNumber { get; set; }
    }
}

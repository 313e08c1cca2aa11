/*
 * Holds the identifiers that link an account to its address, billing account, contact and service
 * account; only AddressSpcId is renamed from its JSON field, and the rest bind by property name.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
    public class AccountDetail
    {
        public string AccountNumber { get; set; }

        [JsonProperty("Address_spcId")]
        public string AddressSpcId { get; set; }

        public string AccountId { get; set; }

        public string BillingAccountNumber { get; set; }

        public string BillingAccountId { get; set; }

        public string ContactNumber { get; set; }

        public string ContactId { get; set; }

        public string ServiceAccountNumber { get; set; }

        public string ServiceAccountId { get; set; }
    }
}

/*
 * Holds one account read from JSON, mapping several properties from generic source field names;
 * AccountDetail is skipped by the serializer and filled in separately.
 */
using System;

using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
    public class Account
    {
        [JsonProperty("SystemObjectName")]
        public string Name { get; set; }

        [JsonProperty("Attribute05")]
        public string IdNumber { get; set; }

        public string AccountNumber { get; set; }

        [JsonProperty("SystemObjectId")]
        public string AccountId { get; set; }

        [JsonProperty("SystemObjectSubStatus")]
        public string AccountType { get; set; }

        [JsonProperty("Category04")]
        public string AccountStatus { get; set; }

        [JsonIgnore]
        public AccountDetail AccountDetail { get; set; }

        public bool IsKAccount
        {
            get
            {
                // Needs a non-empty AccountId, or Substring throws; an id starting with k or K
                // counts.
                if (AccountId.Substring(0, 1).ToLowerInvariant() == "k")
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// False only when the status is active and the type is current, compared
        /// case-insensitively; a null in either gives true.
        /// </summary>
        public bool IsNotCurrent => ((AccountStatus?.ToLowerInvariant() == "Active".ToLowerInvariant()) && (AccountType?.ToLowerInvariant() == "CURRENT".ToLowerInvariant())) ? false : true;

    }
}

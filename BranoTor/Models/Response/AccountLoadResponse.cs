/*
 * Wrapper for the AccountLoadCustomerResponse list; AccountService takes its first entry after
 * creating or updating an account.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BranoTor.Models.Response
{
    public class AccountLoadResponse
    {
        [JsonProperty("AccountLoadCustomerResponse")]
        public List<CreateOrUpdateAccountResponse> AccountLoadResponses { get; set; }
    }
}

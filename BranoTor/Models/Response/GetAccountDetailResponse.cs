/*
 * Account details under the AccountLoadCustomerResponse name; AccountService.GetAccountDetail
 * reads them from the first list item.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using BranoTor.Models.Data;

namespace BranoTor.Models.Response
{
    public class GetAccountDetailResponse
    {
        [JsonProperty("AccountLoadCustomerResponse")]
        public List<AccountDetail> AccountLoadResponse { get; set; }
    }
}

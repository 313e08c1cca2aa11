/*
 * Wrapper for the ContactLoadResponse list of contact results; AccountService takes its first
 * entry.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BranoTor.Models.Response
{
    public class ContactLoadResponse
    {
        [JsonProperty("ContactLoadResponse")]
        public List<CreateOrUpdateContactResponse> ContactLoadResponses { get; set; }
    }
}

using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
    /// <summary>
    /// A phone offered with the VoIP add-on for one contract term.
    /// </summary>
    public class VoipPhone
    {
        public string Id { get; set; }

        public string Name { get; set; }

        [JsonProperty("contract_term")]
        public string ContractTerm { get; set; }

        public decimal Price { get; set; }
    }
}

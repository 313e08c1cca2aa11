using System.Collections.Generic;
using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
    /// <summary>
    /// A way of setting up the VoIP number for one contract term, with its packages; the selected
    /// package and line count are chosen on its settings page and never serialized.
    /// </summary>
    public class VoipType
    {
        public string Id { get; set; }

        public string Name { get; set; }

        [JsonProperty("contract_term")]
        public string ContractTerm { get; set; }

        public decimal Price { get; set; }

        public List<AddOnPackage> Packages { get; set; }

        [JsonIgnore]
        public AddOnPackage SelectedVoipPackage { get; set; }

        [JsonIgnore]
        public int SelectedVoipLines { get; set; }
    }
}

/*
 * Package catalogue returned by FeasibilityService from both GetAllPackages and GetPackages: a
 * fibre status plus lists of packages, add-ons and interim packages.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using BranoTor.Models.Data;

namespace BranoTor.Models.Response
{
    public class FeasibilityResponse
    {
        /// <summary>
        /// The JSON name fibre-status contains a hyphen, which a C# identifier cannot, so
        /// JsonProperty maps it.
        /// </summary>
        [JsonProperty("fibre-status")]
        public string FibreStatus { get; set; }
        [JsonProperty("packages")]
        public List<Package> Packages { get; set; }
        [JsonProperty("addons")]
        public List<AddOn> AddOns { get; set; }
        [JsonProperty("interimPackages")]
        public List<InterimPackage> InterimPackages { get; set; }
    }
}

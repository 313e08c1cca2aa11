/*
 * One geocode result, mapped from snake-case JSON names, which GeoService.GetAddress flattens into
 * an Address. GetAddress reads the coordinates from Geometry and walks AddressComponents.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using BranoTor.Models.Data;

namespace BranoTor.Models.Response
{
    public class GeoCodeResponse
    {
        [JsonProperty("docid")]
        public string DocId { get; set; }
        [JsonProperty("seoid")]
        public string SeoId { get; set; }
        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }
        /// <summary>
        /// Each component carries a Type that GetAddress switches on to choose which Address field
        /// it fills.
        /// </summary>
        [JsonProperty("address_components")]
        public List<AddressComponent> AddressComponents { get; set; }
        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }
        [JsonProperty("types")]
        public string[] Types { get; set; }
    }
}

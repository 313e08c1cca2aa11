/*
 * Declares address lookups that return autocomplete suggestions or an Address resolved from a NAD
 * request or from coordinates.
 */
using System.Threading.Tasks;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Models.Response;

namespace BranoTor.Services.Interfaces
{
    public interface IGeoService
    {
        Task<AutoCompleteHttpResponse> GetAutoComplete(AutoCompleteRequest request, string apiKey);

        Task<Address> GetAddressFromNad(AddressFromNadRequest request, string apiKey);

        Task<Address> GetAddressFromCoordinates(AddressFromCoordinatesRequest request, string apiKey);

        /// <summary>
        /// Unlike the other members, this is synchronous and takes no API key, because it builds an
        /// Address from a GeoCodeResponse it is given.
        /// </summary>
        Address GetAddress(GeoCodeResponse geoCodeResponse);
    }
}

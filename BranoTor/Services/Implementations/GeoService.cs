/*
 * Turns autocomplete queries, NAD strings and coordinates into results from the geo endpoints
 * under the baseurl preference. Autocomplete returns the raw reply. The two geocode methods put
 * their input into the URL path, take the first result and hand it to GetAddress. GetAddress
 * copies the identifiers and coordinates, then maps each address component by its type onto the
 * Address.
 */
using HttpService;
using System;
using System.Linq;
using System.Threading.Tasks;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Models.Response;
using BranoTor.Services.Interfaces;

namespace BranoTor.Services.Implementations
{
    public class GeoService : IGeoService
    {
        protected readonly IHttpService _httpService;
        protected readonly string _baseUrl;
        protected string _url;

        public GeoService(IHttpService httpService, ISharedPreferenceHelper sharedPreferenceHelper)
        {
            _httpService = httpService;
            _baseUrl = sharedPreferenceHelper.GetObj<string>("baseurl");
        }

        public async Task<AutoCompleteHttpResponse> GetAutoComplete(AutoCompleteRequest request, string apiKey)
        {
            _url = _baseUrl + "/diagrambuilderwsold/api/v1/geo/autocomplete";
            // Returns the whole reply, status and predictions, without picking an entry.
            return await _httpService.GetAsync<AutoCompleteHttpResponse>(_url, request, apiKey);
        }

        public async Task<Address> GetAddressFromNad(AddressFromNadRequest request, string apiKey)
        {
            // The NAD string is appended unchanged as the last path segment.
            _url = _baseUrl + "/diagrambuilderwsold/api/v1/geo/geocodenad/" + request.NadAddress;
            var geoCodeResponse = await _httpService.GetAsync<GeoCodeHttpResponse>(_url, null, apiKey);
            // Only the first geocode result is used. An empty result list gives no address (null).
            return GetAddress(geoCodeResponse.Results.FirstOrDefault());
        }

        public async Task<Address> GetAddressFromCoordinates(AddressFromCoordinatesRequest request, string apiKey)
        {
            // FormattableString.Invariant keeps a dot as the decimal separator on any device
            // culture. Latitude -26.2 and longitude 28.05 therefore give geocode/-26.2,28.05, and
            // the comma stays the only separator between the two values.
            _url = _baseUrl + "/diagrambuilderwsold/api/v1/geo/geocode/" + FormattableString.Invariant($"{request.Latitude},{request.Longitude}");
            var geoCodeResponse = await _httpService.GetAsync<GeoCodeHttpResponse>(_url, null, apiKey);
            return GetAddress(geoCodeResponse.Results.FirstOrDefault());
        }

        /// <summary>
        /// Expects Geometry.Location and AddressComponents to be present. Components with an
        /// unlisted Type are ignored. No geocode result gives no address (null).
        /// </summary>
        public Address GetAddress(GeoCodeResponse geoCodeResponse)
        {
            if (geoCodeResponse == null)
                return null;

            // Coordinates come from Geometry.Location Lat and Lng. The street, town and postal
            // fields stay unset until a matching component is found.
            var address = new Address
            {
                DocId = geoCodeResponse.DocId,
                SeoId = geoCodeResponse.SeoId,
                FormattedAddress = geoCodeResponse.FormattedAddress,
                Latitude = geoCodeResponse.Geometry.Location.Lat,
                Longitude = geoCodeResponse.Geometry.Location.Lng
            };

            // Components are applied in reply order, so the later of two components with the same
            // type wins; two locality entries leave Town holding the second one's LongName.
            foreach (var component in geoCodeResponse.AddressComponents)
            {
                switch (component.Type)
                {
                    case "street_number":
                        address.StreetNumber = component.LongName;
                        break;
                    case "route":
                        address.Street = component.LongName;
                        break;
                    // Matching uses the exact type string, so a variant such as
                    // sublocality_level_1 falls through and sets nothing.
                    case "sublocality":
                        address.Suburb = component.LongName;
                        break;
                    case "locality":
                        address.Town = component.LongName;
                        break;
                    case "administrative_area_level_1":
                        address.Province = component.LongName;
                        break;
                    // The country comes from administrative_area_level_0, not from a separate
                    // country type.
                    case "administrative_area_level_0":
                        address.Country = component.LongName;
                        break;
                    // PostalCodeStreet is also set by a postal_code component whose
                    // AdministrativeType is post_street; whichever of the two comes later in the
                    // list wins.
                    case "post_street":
                        address.PostalCodeStreet = component.LongName;
                        break;
                    case "postal_code":
                        // A postal_code component fills the box code or the street code according
                        // to its AdministrativeType; any other administrative type leaves both
                        // unchanged.
                        if (component.AdministrativeType == "post_box")
                        {
                            address.PostalCodeBox = component.LongName;
                        }

                        if (component.AdministrativeType == "post_street")
                        {
                            address.PostalCodeStreet = component.LongName;
                        }
                        break;
                }
            }

            return address;
        }
    }
}

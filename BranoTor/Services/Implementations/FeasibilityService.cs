/*
 * Fetches fibre packages from one salestoolkit URL, built once in the constructor from the baseurl
 * preference. GetAllPackages sends no request object, and GetPackages sends a FeasibilityRequest
 * to the same URL. Both return the deserialized reply unchanged.
 */
using HttpService;
using System.Threading.Tasks;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Request;
using BranoTor.Models.Response;
using BranoTor.Services.Interfaces;

namespace BranoTor.Services.Implementations
{
    public class FeasibilityService : IFeasibilityService
    {
        protected readonly IHttpService _httpService;
        protected readonly string _baseUrl;
        protected string _url;

        public FeasibilityService(IHttpService httpService, ISharedPreferenceHelper sharedPreferenceHelper)
        {
            _httpService = httpService;
            _baseUrl = sharedPreferenceHelper.GetObj<string>("baseurl");
            // Both methods hit the same endpoint, so the URL is fixed at construction instead of
            // being rebuilt on each call as in the other services.
            _url = _baseUrl + "/salestoolkitservice/fibre/smart-configurator-mobile-munus/packages";
        }

        public async Task<FeasibilityResponse> GetAllPackages(string apiKey)
        {
            return await _httpService.GetAsync<FeasibilityResponse>(_url, null, apiKey);
        }

        public async Task<FeasibilityResponse> GetPackages(FeasibilityRequest request, string apiKey)
        {
            return await _httpService.GetAsync<FeasibilityResponse>(_url, request, apiKey);
        }
    }
}

/*
 * Declares asynchronous package lookups, either unfiltered or shaped by a FeasibilityRequest; both
 * take an API key and return a FeasibilityResponse.
 */
using System.Threading.Tasks;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Models.Response;

namespace BranoTor.Services.Interfaces
{
    public interface IFeasibilityService
    {
        Task<FeasibilityResponse> GetAllPackages(string apiKey);
        Task<FeasibilityResponse> GetPackages(FeasibilityRequest request, string apiKey);
    }
}

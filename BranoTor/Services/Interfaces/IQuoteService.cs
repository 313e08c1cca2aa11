/*
 * Declares quote submission, which returns a string, and polling by task ID for the quote result;
 * both take an API key.
 */
using System.Threading.Tasks;
using BranoTor.Models.Data;
using BranoTor.Models.Request;
using BranoTor.Models.Response;

namespace BranoTor.Services.Interfaces
{
    public interface IQuoteService
    {
        Task<string> CreateQuote(Quote quote, string apiKey);
        Task<PollQuoteResponse> PollForQuote(string taskId, string apikey);
    }
}

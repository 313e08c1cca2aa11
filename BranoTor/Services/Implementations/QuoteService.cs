/*
 * Queues a quote for creation and then polls the resulting task. CreateQuote posts the quote
 * through the long-URI variant of the HTTP service and returns the task id, or an empty string
 * when the reply or its data is missing. PollForQuote fetches the task for that id from the base
 * URL plus the quote and task paths, then unwraps its data.
 */
using HttpService;
using System.Threading.Tasks;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;
using BranoTor.Models.Response;
using BranoTor.Services.Interfaces;

namespace BranoTor.Services.Implementations
{
    public class QuoteService : IQuoteService
    {
        protected readonly IHttpService _httpService;
        protected readonly string _baseUrl;
        protected string _url;

        public QuoteService(IHttpService httpService, ISharedPreferenceHelper sharedPreferenceHelper)
        {
            _httpService = httpService;
            _baseUrl = sharedPreferenceHelper.GetObj<string>("baseurl");
        }

        public async Task<string> CreateQuote(Quote quote, string apiKey)
        {
            _url = _baseUrl + "/queue/salestoolkitservice/api/v1/quote/";
            var createQuoteRespone = await _httpService.PostLongUriAsync<HttpResponse<CreateQuoteResponse>>(_url, quote, apiKey);
            if (createQuoteRespone != null && createQuoteRespone.Data != null)
            {
                return createQuoteRespone.Data.TaskID;
            }

            // Callers get an empty string, not null, when no task id came back.
            return "";
        }

        public async Task<PollQuoteResponse> PollForQuote(string taskId, string apikey)
        {
            // The poll URL is the quote service's task endpoint; it does not use _url.
            var pollQuoteUrl = _baseUrl + Constants.ServiceURLs.QuoteURL + Constants.ServiceURLs.TaskEndpoint + taskId + "/";
            var pollQuoteResponse = await _httpService.GetAsync<TaskResponse<PollQuoteResponse>>(pollQuoteUrl, null, apikey);
            // Status is compared as the string 500. On that status Data is replaced with a reply
            // whose order and quote numbers are null and whose Success is false by default, so
            // callers see a failed poll.
            if (pollQuoteResponse.Status == "500")//check  fail response
            {
                pollQuoteResponse.Data = new PollQuoteResponse
                {
                    OrderNumber = null,
                    QuoteNumber = null
                };
            }
            // For any other status, Data is returned as delivered and may be null if the task
            // reply carried none.
            return pollQuoteResponse.Data;
        }

        /// <summary>
        /// Envelope of a task poll reply; only Status and Data are read here.
        /// </summary>
        internal class TaskResponse<T>
        {
            public string Status { get; set; }
            public string Submission { get; set; }
            public string Detail { get; set; }
            public string Message { get; set; }
            public T Data { get; set; }
        }
    }
}

// Stand-in for HttpService, the app's HTTP client library (not served): a working client over HttpClient.
// A GET request object becomes the query string under its JSON names, a POST body is its JSON, the API
// key goes in the "apikey" header, and a non-success status throws HttpServiceException carrying it.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using HttpService.Models.Comms;
using Newtonsoft.Json;

namespace HttpService
{
    public interface IHttpService
    {
        Task<T> GetAsync<T>(string url, object request, string apiKey, JsonSerializerSettings jsonSerializerSettings = null);

        Task<T> PostAsync<T>(string url, object body, string apiKey);

        /// <summary>
        /// For bodies too large for a query string, such as a quote with its attachments.
        /// </summary>
        Task<T> PostLongUriAsync<T>(string url, object body, string apiKey);
    }

    /// <summary>
    /// The server's envelope around a payload.
    /// </summary>
    public class HttpResponse<T>
    {
        public string Status { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }
    }

    public class HttpServiceException : Exception
    {
        public HttpServiceException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }

    public class HttpClientService : IHttpService
    {
        public const string ApiKeyHeader = "apikey";

        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public Task<T> GetAsync<T>(string url, object request, string apiKey, JsonSerializerSettings jsonSerializerSettings = null)
        {
            return SendAsync<T>(HttpMethod.Get, url + QueryString.From(request, jsonSerializerSettings), null, apiKey);
        }

        public Task<T> PostAsync<T>(string url, object body, string apiKey)
        {
            return SendAsync<T>(HttpMethod.Post, url, body, apiKey);
        }

        public Task<T> PostLongUriAsync<T>(string url, object body, string apiKey)
        {
            return SendAsync<T>(HttpMethod.Post, url, body, apiKey);
        }

        static async Task<T> SendAsync<T>(HttpMethod method, string url, object body, string apiKey)
        {
            using var message = new HttpRequestMessage(method, url);
            if (apiKey != null)
                message.Headers.Add(ApiKeyHeader, apiKey);
            if (method == HttpMethod.Post)
                message.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

            using var response = await Client.SendAsync(message).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new HttpServiceException(response.StatusCode, $"{(int)response.StatusCode} {response.ReasonPhrase}: {content}");
            return JsonConvert.DeserializeObject<T>(content);
        }
    }
}

namespace HttpService.Models.Comms
{
    /// <summary>
    /// Turns a request object into a query string under its JSON names, honouring the serializer
    /// settings (a null value is sent empty unless the settings ignore nulls).
    /// </summary>
    public static class QueryString
    {
        public static string From(object request, JsonSerializerSettings settings = null)
        {
            if (request == null)
                return "";
            var json = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(request, settings ?? new JsonSerializerSettings()));
            var query = new StringBuilder();
            foreach (var property in json.Properties())
            {
                var token = property.Value;
                var value = token.Type == Newtonsoft.Json.Linq.JTokenType.Null ? ""
                    : token.Type == Newtonsoft.Json.Linq.JTokenType.String ? (string)token : token.ToString(Formatting.None);
                query.Append(query.Length == 0 ? "?" : "&")
                     .Append(Uri.EscapeDataString(property.Name)).Append('=').Append(Uri.EscapeDataString(value));
            }
            return query.ToString();
        }
    }
}

/*
 * Holds the task_id of a queued quote, the id PollForQuote takes.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Response
{
    public class CreateQuoteResponse
    {
        [JsonProperty("task_id")]
        public string TaskID { get; set; }
    }
}

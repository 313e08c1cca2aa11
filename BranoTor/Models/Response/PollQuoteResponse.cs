/*
 * Result of polling a quote task; QuoteService substitutes one with null numbers when the status
 * is 500.
 */
namespace BranoTor.Models.Response
{
    public class PollQuoteResponse
    {
        public string Message { get; set; }
        public string OrderNumber { get; set; }
        public string QuoteNumber { get; set; }
        public bool Success { get; set; }
    }
}

/*
 * One address suggestion, deserialized from the predictions list of an autocomplete reply.
 */
namespace BranoTor.Models
{
    public class AutoComplete
    {
        public string DocId { get; set; }
        public string SeoId { get; set; }
        public string Description { get; set; }
        public string[] Types { get; set; }
    }
}

/*
 * Holds one attachment's file name, extension and buffer text, mapped to lowercase JSON keys for
 * Newtonsoft.Json serialization.
 */
using Newtonsoft.Json;

namespace MobileSales.Models.Data
{
    public class Attachment
    {
        [JsonProperty("filename")]
        public string Filename { get; set; }
        [JsonProperty("extension")]
        public string Extension { get; set; }
        [JsonProperty("buffer")]
        public string Buffer { get; set; }
    }
}

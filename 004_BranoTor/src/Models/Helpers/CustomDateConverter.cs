using System;
using System.Globalization;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BranoTor.Models.Helpers
{
    /// <summary>
    /// Reads DateTime values from JSON strings in one fixed format, parsed with the invariant
    /// culture.
    /// </summary>
    public class CustomDateConverter : JsonConverter
    {
        private readonly string _format;

        public CustomDateConverter(string format)
        {
            _format = format;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A non-string token makes this cast throw rather than fall back.
            string text = (string)(reader?.Value);

            if (text != null
                && DateTime.TryParseExact(text, _format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
            {
                return result;
            }

            // Null or unparsable text yields DateTime.MinValue, never null, even for a DateTime?
            // target.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Writes an object wrapping the date under "value", not a bare string, so the output is
        /// not in the format ReadJson expects.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            JObject o = new JObject();
            o.Add("value", (DateTime)value);

            o.WriteTo(writer);
        }
    }
}

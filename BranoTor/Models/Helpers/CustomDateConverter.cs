using System;
using System.Globalization;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BranoTor.Models.Helpers
{
    /// <summary>
    /// Reads and writes DateTime values as JSON strings in one fixed format, with the invariant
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

            // Null reads as null into a DateTime? target; otherwise null or unparsable text yields
            // DateTime.MinValue.
            if (text == null && objectType == typeof(DateTime?))
                return null;

            return DateTime.MinValue;
        }

        /// <summary>
        /// Writes the date as a string in the same format ReadJson expects.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((DateTime)value).ToString(_format, CultureInfo.InvariantCulture));
        }
    }
}

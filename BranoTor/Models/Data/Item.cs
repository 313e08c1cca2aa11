/*
 * A name/value pair serialized under the lowercase keys name and value.
 */
using Newtonsoft.Json;

namespace BranoTor.Models.Data
{
	public class Item
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("value")]
		public string Value { get; set; }
	}
}

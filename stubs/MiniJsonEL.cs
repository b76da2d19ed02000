// Stand-in for MiniJSON, which no registry serves: System.Text.Json parses, and values come back in
// MiniJSON's shapes (Dictionary<string, object>, List<object>, string, long, double, bool, null).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJsonEL
{
	public static class Json
	{
		/// <summary>
		/// Gives the parsed value, or null for text that is not JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return Read(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = Read(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					return element.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}

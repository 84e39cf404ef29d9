// Stand-in for MiniJSON: Json.Deserialize hands on to System.Text.Json and gives
// Dictionary<string, object>, List<object>, string, long or double, bool or null.
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Null when the text is not JSON.</summary>
		public static object Deserialize (string json)
		{
			try {
				using JsonDocument document = JsonDocument.Parse (json);
				return Convert (document.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				return e.EnumerateObject ().ToDictionary (p => p.Name, p => Convert (p.Value));
			case JsonValueKind.Array:
				return e.EnumerateArray ().Select (Convert).ToList ();
			case JsonValueKind.String:
				return e.GetString ();
			case JsonValueKind.Number:
				return e.TryGetInt64 (out long l) ? l : e.GetDouble ();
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

// Stand-in for the MiniJSON reader, handing on to System.Text.Json: objects become
// Dictionary<string, object>, arrays List<object>, numbers long (double with a fraction); text that
// is not JSON gives null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace mMiniJSON
{
	public static class mJson
	{
		public static object Deserialize(string json)
		{
			try {
				using JsonDocument documento = JsonDocument.Parse(json);
				return Valor(documento.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		private static object Valor(JsonElement e) => e.ValueKind switch {
			JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Valor(p.Value)),
			JsonValueKind.Array => e.EnumerateArray().Select(Valor).ToList(),
			JsonValueKind.String => e.GetString(),
			JsonValueKind.Number => e.TryGetInt64(out long entero) ? entero : e.GetDouble(),
			JsonValueKind.True => true,
			JsonValueKind.False => false,
			_ => null
		};
	}
}

// Stand-in for LitJson (not served by a registry): JsonMapper hands the work to System.Text.Json.
using System.Text.Json;

namespace LitJson
{
	public static class JsonMapper
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj) {
			// A null object throws here on GetType, while LitJson writes the JSON null.
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T ToObject<T>(string json) {
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}

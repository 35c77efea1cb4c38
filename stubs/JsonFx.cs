// Stand-in for JsonFx, which NuGet does not serve here: it hands on to the framework's
// System.Text.Json, public fields included.
using System.Text.Json;

namespace JsonFx.Json {

	public static class JsonReader {
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static T Deserialize<T>(string json) {
			return JsonSerializer.Deserialize<T>(json, Options);
		}
	}

	public static class JsonWriter {
		public static string Serialize(object value) {
			return JsonSerializer.Serialize(value, value.GetType(), JsonReader.Options);
		}
	}
}

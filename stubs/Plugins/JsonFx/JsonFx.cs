// Stand-in for the JsonFx plug-in (Pathfinding.Serialization.JsonFx): JsonWriter.Serialize and JsonReader.Deserialize<T> over System.Text.Json.
using System;
using System.Collections;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pathfinding.Serialization.JsonFx
{
	public static class JsonWriter
	{
		/// <summary>Public fields and properties; enums by name; Hashtable as an object.</summary>
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), JsonFxOptions.Options);
		}
	}

	public static class JsonReader
	{
		/// <summary>default(T) for null or empty text; malformed text throws.</summary>
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrEmpty(value)) return default(T);
			return JsonSerializer.Deserialize<T>(value, JsonFxOptions.Options);
		}
	}

	static class JsonFxOptions
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
			Converters = { new JsonStringEnumConverter(), new HashtableConverter() }
		};
	}

	// Hashtable both ways: nested objects read as Hashtable, arrays as ArrayList, numbers as int, long
	// or double; values are written by their own type.
	class HashtableConverter : JsonConverter<Hashtable>
	{
		public override Hashtable Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
			{
				if (doc.RootElement.ValueKind == JsonValueKind.Null) return null;
				if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new JsonException("Expected a JSON object for Hashtable");
				return (Hashtable)ToObject(doc.RootElement);
			}
		}

		public override void Write(Utf8JsonWriter writer, Hashtable value, JsonSerializerOptions options)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in value)
			{
				writer.WritePropertyName(Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture));
				JsonSerializer.Serialize(writer, entry.Value, entry.Value == null ? typeof(object) : entry.Value.GetType(), options);
			}
			writer.WriteEndObject();
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable h = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = ToObject(p.Value);
					return h;
				case JsonValueKind.Array:
					ArrayList a = new ArrayList();
					foreach (JsonElement v in e.EnumerateArray()) a.Add(ToObject(v));
					return a;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					int i;
					long l;
					if (e.TryGetInt32(out i)) return i;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

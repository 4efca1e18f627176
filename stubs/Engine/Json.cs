// Stand-in for the Boomlagoon.JSON library: JsonObject, JSONArray and JSONValue with the members
// the project calls. Parsing and writing are handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}

	public class JSONValue
	{
		public JSONValueType Type;
		public string Str;
		public double Number;
		public bool Boolean;
		public JsonObject Obj;
		public JSONArray Array;

		public static implicit operator JSONValue(string s)
		{
			return s == null ? new JSONValue { Type = JSONValueType.Null } : new JSONValue { Type = JSONValueType.String, Str = s };
		}

		public static implicit operator JSONValue(double d)
		{
			return new JSONValue { Type = JSONValueType.Number, Number = d };
		}

		public static implicit operator JSONValue(bool b)
		{
			return new JSONValue { Type = JSONValueType.Boolean, Boolean = b };
		}

		public static implicit operator JSONValue(JsonObject o)
		{
			return new JSONValue { Type = JSONValueType.Object, Obj = o };
		}

		public static implicit operator JSONValue(JSONArray a)
		{
			return new JSONValue { Type = JSONValueType.Array, Array = a };
		}

		internal static JSONValue From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Object: return JsonObject.From(e);
				case JsonValueKind.Array:
					var array = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
					{
						array.Add(From(item));
					}
					return array;
				default: return (string)null;
			}
		}

		internal void Write(Utf8JsonWriter w)
		{
			switch (Type)
			{
				case JSONValueType.String: w.WriteStringValue(Str); break;
				case JSONValueType.Number: w.WriteNumberValue(Number); break;
				case JSONValueType.Boolean: w.WriteBooleanValue(Boolean); break;
				case JSONValueType.Object: Obj.Write(w); break;
				case JSONValueType.Array: Array.Write(w); break;
				default: w.WriteNullValue(); break;
			}
		}

		public override string ToString()
		{
			return Writer.Text(Write);
		}
	}

	internal static class Writer
	{
		internal static string Text(System.Action<Utf8JsonWriter> write)
		{
			var stream = new MemoryStream();
			using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				write(w);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		private readonly List<JSONValue> values = new List<JSONValue>();

		public void Add(JSONValue value)
		{
			values.Add(value);
		}

		public IEnumerator<JSONValue> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal void Write(Utf8JsonWriter w)
		{
			w.WriteStartArray();
			values.ForEach(v => v.Write(w));
			w.WriteEndArray();
		}

		public override string ToString()
		{
			return Writer.Text(Write);
		}
	}

	public class JsonObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		private readonly List<KeyValuePair<string, JSONValue>> values = new List<KeyValuePair<string, JSONValue>>();

		/// <summary>
		/// Text that is not a JSON object gives null.
		/// </summary>
		public static JsonObject Parse(string text)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text))
				{
					return doc.RootElement.ValueKind == JsonValueKind.Object ? From(doc.RootElement) : null;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		internal static JsonObject From(JsonElement e)
		{
			var result = new JsonObject();
			foreach (JsonProperty p in e.EnumerateObject())
			{
				result.Add(p.Name, JSONValue.From(p.Value));
			}
			return result;
		}

		/// <summary>
		/// A key added again replaces the old value.
		/// </summary>
		public void Add(string key, JSONValue value)
		{
			values.RemoveAll(p => p.Key == key);
			values.Add(new KeyValuePair<string, JSONValue>(key, value));
		}

		public JSONValue GetValue(string key)
		{
			return values.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault();
		}

		private JSONValue Get(string key, JSONValueType type)
		{
			JSONValue value = GetValue(key);
			return value != null && value.Type == type ? value : null;
		}

		public JsonObject GetObject(string key)
		{
			JSONValue value = Get(key, JSONValueType.Object);
			return value == null ? null : value.Obj;
		}

		public JSONArray GetArray(string key)
		{
			JSONValue value = Get(key, JSONValueType.Array);
			return value == null ? null : value.Array;
		}

		public bool GetBoolean(string key)
		{
			JSONValue value = Get(key, JSONValueType.Boolean);
			return value != null && value.Boolean;
		}

		/// <summary>
		/// A missing key gives NaN.
		/// </summary>
		public double GetNumber(string key)
		{
			JSONValue value = Get(key, JSONValueType.Number);
			return value == null ? double.NaN : value.Number;
		}

		/// <summary>
		/// A missing key gives 0.
		/// </summary>
		public long GetLong(string key)
		{
			JSONValue value = Get(key, JSONValueType.Number);
			return value == null ? 0 : (long)value.Number;
		}

		/// <summary>
		/// A missing key gives an empty string.
		/// </summary>
		public string GetString(string key)
		{
			JSONValue value = Get(key, JSONValueType.String);
			return value == null ? string.Empty : value.Str;
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal void Write(Utf8JsonWriter w)
		{
			w.WriteStartObject();
			foreach (KeyValuePair<string, JSONValue> p in values)
			{
				w.WritePropertyName(p.Key);
				p.Value.Write(w);
			}
			w.WriteEndObject();
		}

		public override string ToString()
		{
			return Writer.Text(Write);
		}
	}
}

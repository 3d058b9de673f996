using System;
using System.Collections;
using System.Text.Json;

/// <summary>
/// JSON text to the tree the game walks: objects become Hashtable, arrays ArrayList, strings string,
/// numbers int, long or double, true/false bool and null null.
/// </summary>
public static class JSonUtils
{
	/// <summary>
	/// Returns null when the text is not JSON or its top level is not an object.
	/// </summary>
	public static Hashtable JSONStringToHashtable(this string json)
	{
		if (string.IsNullOrEmpty(json)) return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json.TrimStart('\uFEFF')))
			{
				return ToObject(doc.RootElement) as Hashtable;
			}
		}
		catch (Exception)
		{
			return null;
		}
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
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				int i;
				long l;
				if (e.TryGetInt32(out i)) return i;
				if (e.TryGetInt64(out l)) return l;
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}

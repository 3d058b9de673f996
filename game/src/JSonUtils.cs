using System;
using System.Collections;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// JSON text to the tree the game walks: objects become Hashtable, arrays ArrayList, strings string,
/// numbers int, long or double, true/false bool and null null (JsonFx's reading of a Hashtable).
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
			return JsonReader.Deserialize<Hashtable>(json.TrimStart('\uFEFF'));
		}
		catch (Exception)
		{
			return null;
		}
	}
}

using System;
using Boomlagoon.JSON;

/// <summary>
/// How many items of a kind and colour a goal asks for; a negative Count means all the matching
/// start items.
/// </summary>
[Serializable]
public class ItemCount
{
	public ItemKind ItemKind;
	public ColorKind Color;
	public int Count;

	public static ItemCount DeserializeJson(JsonObject source)
	{
		if (source == null)
		{
			return null;
		}
		ItemCount result = new ItemCount();
		result.ItemKind = ParseEnum(source.GetString("ItemKind"), ItemKind.None);
		result.Color = ParseEnum(source.GetString("Color"), ColorKind.Random);
		result.Count = (int)source.GetLong("Count");
		return result;
	}

	public JsonObject SerializeJson()
	{
		return new JsonObject {
			{ "_t", "ItemCount" },
			{ "ItemKind", Utils.EncodeNonAsciiCharacters(ItemKind.ToString()) },
			{ "Color", Utils.EncodeNonAsciiCharacters(Color.ToString()) },
			{ "Count", (long)Count }
		};
	}

	/// <summary>
	/// A blank or unknown name gives the default; a parse error is logged, not thrown.
	/// </summary>
	internal static T ParseEnum<T>(string name, T defaultValue) where T : struct
	{
		try
		{
			string tempString = Utils.DecodeEncodedNonAsciiCharacters(name);
			if (tempString != string.Empty)
			{
				return (T)Enum.Parse(typeof(T), tempString);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError("Enum parse error " + e);
		}
		return defaultValue;
	}
}

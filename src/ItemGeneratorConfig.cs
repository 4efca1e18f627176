/*
 * Holds one generator rule and converts it to and from a JSON object, passing the enum names
 * through ItemCount.ParseEnum and Utils' non-ASCII escaping, so a name written by SerializeJson
 * reads back as the same value.
 */
using System;
using Boomlagoon.JSON;

/// <summary>
/// Every Interval-th new candy is this item instead, Count times in all.
/// </summary>
[Serializable]
public class ItemGeneratorConfig
{
	public ItemKind ItemKind;
	public ColorKind ColorKind;
	public int Count;
	public int Interval;

	public static ItemGeneratorConfig DeserializeJson(JsonObject source)
	{
		if (source == null)
		{
			return null;
		}
		ItemGeneratorConfig result = new ItemGeneratorConfig();
		// A blank or unknown name leaves ItemKind None and ColorKind Random, and the parse error
		// is only logged.
		result.ItemKind = ItemCount.ParseEnum(source.GetString("ItemKind"), ItemKind.None);
		result.ColorKind = ItemCount.ParseEnum(source.GetString("ColorKind"), ColorKind.Random);
		result.Count = (int)source.GetLong("Count");
		result.Interval = (int)source.GetLong("Interval");
		return result;
	}

	public JsonObject SerializeJson()
	{
		return new JsonObject {
			{ "_t", "ItemGeneratorConfig" },
			{ "ItemKind", Utils.EncodeNonAsciiCharacters(ItemKind.ToString()) },
			{ "ColorKind", Utils.EncodeNonAsciiCharacters(ColorKind.ToString()) },
			{ "Count", (long)Count },
			{ "Interval", (long)Interval }
		};
	}
}

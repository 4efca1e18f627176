/*
 * Holds a tutorial cell's two flags and converts them to and from a JSON object.
 */
using System;
using Boomlagoon.JSON;

[Serializable]
public class TutorialCell
{
	public bool isVisible;
	public bool canMove;

	public static TutorialCell DeserializeJson(JsonObject source)
	{
		if (source == null)
		{
			return null;
		}
		TutorialCell result = new TutorialCell();
		result.isVisible = source.GetBoolean("isVisible");
		result.canMove = source.GetBoolean("canMove");
		return result;
	}

	public JsonObject SerializeJson()
	{
		// The "_t" entry names the type in the output; DeserializeJson ignores it.
		return new JsonObject {
			{ "_t", "TutorialCell" },
			{ "isVisible", isVisible },
			{ "canMove", canMove }
		};
	}
}

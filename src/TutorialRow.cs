/*
 * Holds one tutorial row as a list of TutorialCell, converted to and from a JSON object whose
 * "cells" array keeps the cells in list order.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

[Serializable]
public class TutorialRow
{
	public List<TutorialCell> cells;

	public static TutorialRow DeserializeJson(JsonObject source)
	{
		if (source == null)
		{
			return null;
		}
		TutorialRow result = new TutorialRow();
		JSONArray cellsjsonarray = source.GetArray("cells");
		// With no "cells" array the list stays null rather than empty, and SerializeJson then
		// writes no "cells" key, so that absence survives a round trip.
		if (cellsjsonarray != null)
		{
			result.cells = new List<TutorialCell>();
			foreach (JSONValue cellsitem in cellsjsonarray)
			{
				result.cells.Add(TutorialCell.DeserializeJson(cellsitem.Obj));
			}
		}
		return result;
	}

	public JsonObject SerializeJson()
	{
		JsonObject result = new JsonObject();
		result.Add("_t", "TutorialRow");
		if (cells != null)
		{
			JSONArray cellsJSONArray = new JSONArray();
			foreach (TutorialCell cellsitem in cells)
			{
				cellsJSONArray.Add(cellsitem.SerializeJson());
			}
			result.Add("cells", cellsJSONArray);
		}
		return result;
	}
}

/*
 * Holds one tutorial step and converts it to and from JSON, handing each row to TutorialRow, which
 * hands each cell to TutorialCell. All three follow one pattern: a null source gives null, a
 * missing array leaves the list null, and serializing writes "_t" first and the array only when
 * the list is set.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// One tutorial step: for each board cell, whether it shows and whether it can move.
/// </summary>
[Serializable]
public class TutorialStep
{
	public List<TutorialRow> rows;

	public static TutorialStep DeserializeJson(JsonObject source)
	{
		if (source == null)
		{
			return null;
		}
		TutorialStep result = new TutorialStep();
		JSONArray rowsjsonarray = source.GetArray("rows");
		if (rowsjsonarray != null)
		{
			result.rows = new List<TutorialRow>();
			foreach (JSONValue rowitem in rowsjsonarray)
			{
				result.rows.Add(TutorialRow.DeserializeJson(rowitem.Obj));
			}
		}
		return result;
	}

	public JsonObject SerializeJson()
	{
		JsonObject result = new JsonObject();
		result.Add("_t", "TutorialStep");
		// A null list writes no "rows" key while an empty one writes an empty array, and reading
		// back keeps that difference.
		if (rows != null)
		{
			JSONArray rowsJSONArray = new JSONArray();
			foreach (TutorialRow rowsitem in rows)
			{
				rowsJSONArray.Add(rowsitem.SerializeJson());
			}
			result.Add("rows", rowsJSONArray);
		}
		return result;
	}
}

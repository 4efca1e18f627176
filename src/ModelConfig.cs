/*
 * Level grid data: a Row is a list of CellConfig, and each CellConfig holds one cell's start item,
 * colour, kind, flags and lives. Both types read and write JSON with the same key names. Row hands
 * each cell to CellConfig, so a whole grid nests as arrays of objects. Clear and SetDefault reset
 * a cell in two different ways.
 */
using System;
using System.Collections.Generic;

using Boomlagoon.JSON;

[Serializable]
public class Row {
	public List<CellConfig> cells;
	
	public Row() 
	{
	}
	
	/// <summary>
	/// Fills cells with maxColumnCount new CellConfig objects, each starting with its field
	/// defaults: available, with 40 lives.
	/// </summary>
	public Row(int rowNumber, int maxColumnCount) 
	{
		int cc = maxColumnCount;
		cells = new List<CellConfig>();
		for (int i = 0; i < cc; i++) {
			cells.Add(new CellConfig());
		}
	}
	
	#region Serialize/Deserialize
	public static Row Deserialize(string s) {
		return DeserializeJson(JsonObject.Parse(s));
	}
	
	public static Row DeserializeJson(JsonObject source) {
		if (source == null) {
			return null;
		}
		
		Row result = new Row();                
		
		JSONArray cellsitemjsonarray = source.GetArray("cells");
		// A missing "cells" array leaves cells null, as the parameterless constructor does.
		if (cellsitemjsonarray != null)
		{
			result.cells = new List<CellConfig>();      
			foreach (JSONValue cellsitem in cellsitemjsonarray)
			{
				CellConfig tempCellConfig = CellConfig.DeserializeJson(cellsitem.Obj);
				result.cells.Add(tempCellConfig);
			}
		}
		return result;
	}
	
	public string Serialize() {
		return SerializeJson().ToString();
	}
	
	public JsonObject SerializeJson() {
		JsonObject result = new JsonObject();
		
		result.Add("_t", "Row");

		if (cells != null)
		{
			JSONArray jsonarrayCells = new JSONArray();          
			foreach (CellConfig cellsitem in cells)
			{
				if (jsonarrayCells != null)
				{
					jsonarrayCells.Add(cellsitem.SerializeJson());   
				}
			}               
			result.Add("cells", jsonarrayCells);
		}
		return result;
	}
	#endregion
}


[Serializable]
public class CellConfig {
	
	public bool isPassable;

	public ItemKind startItem;
	public ColorKind startColor;
	
	public CellKind cellKind;
	
	public bool cage;
    public bool collector;
	
	public bool chocolate;
	
	#region Serialize/Deserialize
	public static CellConfig Deserialize(string s) {
	    return DeserializeJson(JsonObject.Parse(s));
	}
	
	/// <summary>
	/// Missing or unparsable enum names fall back to a None item, Random colour and Normal kind,
	/// and a parse error is logged. isAvalable and lives are overwritten from the JSON, so their
	/// field defaults apply only to cells built in code.
	/// </summary>
	public static CellConfig DeserializeJson(JsonObject source) {
	    if (source == null) {
	        return null;
	    }
	    
	    CellConfig result = new CellConfig();                

		result.isAvalable = source.GetBoolean("isAvalable");				
		result.isPassable = source.GetBoolean("isPassable");
		
		result.startItem = ItemKind.None;
		try
		{
			string tempString = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("startItem"));
			if (tempString != string.Empty)
			{
				result.startItem = (ItemKind)Enum.Parse(typeof(ItemKind), tempString);
			}
		}
		catch(Exception e)
		{
			UnityEngine.Debug.LogError("Enum parse error " + e);
		}
		
		result.startColor = ColorKind.Random;
		try
		{
			string tempString = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("startColor"));
			if (tempString != string.Empty)
			{
				result.startColor = (ColorKind)Enum.Parse(typeof(ColorKind), tempString);
			}
		}
		catch(Exception e)
		{
			UnityEngine.Debug.LogError("Enum parse error " + e);
		}

		result.cellKind = CellKind.Normal;
		try
		{
			string tempString = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("cellKind"));
			if (tempString != string.Empty)
			{
				result.cellKind = (CellKind)Enum.Parse(typeof(CellKind), tempString);
			}
		}
		catch(Exception e)
		{
			UnityEngine.Debug.LogError("Enum parse error " + e);
		}

		result.cage = source.GetBoolean("cage");	
		result.collector = source.GetBoolean("collector");
		
		result.lives = (int)source.GetLong("lives");

		result.chocolate = source.GetBoolean("chocolate");	
		
		return result;
	}
	
	public string Serialize() {
	    return SerializeJson().ToString();
	}
	
	public JsonObject SerializeJson() {
	    
	    // Writes every field DeserializeJson reads, with enums as encoded names and lives as a
	    // long.
	    return new JsonObject {
				{ "_t", "CellConfig" },
				{ "isAvalable", isAvalable },
				{ "isPassable", isPassable },
				{ "startItem", Utils.EncodeNonAsciiCharacters(startItem.ToString()) },
				{ "startColor", Utils.EncodeNonAsciiCharacters(startColor.ToString()) },
				{ "cellKind", Utils.EncodeNonAsciiCharacters(cellKind.ToString()) },
				{ "cage", cage },
                { "collector", collector },
				{ "lives", (long)lives },
				{ "chocolate", chocolate }
		
		};						
	}	
	#endregion
	
	
	public const int ColorOffset = 1;

	public bool IsCellOverCandy()
	{
		return cellKind == CellKind.Chocolate;
	}
	
	public bool IsJellyOverCandy()
	{
		return cellKind == CellKind.MovingJelly;
	}
	
	/// <summary>
	/// Always false; no cell enables teleporting.
	/// </summary>
	public bool TeleportEnabled()
	{
		return false;
	}
	
	public bool isAvalable = true;

	public int lives = 40;
	
	/// <summary>
	/// Empties a cell: no item, random colour, normal kind, and no cage, collector or chocolate.
	/// isAvalable, isPassable and lives are left as they are.
	/// </summary>
	public void Clear()
	{
		cage = false;
        collector = false;
		cellKind = CellKind.Normal;
		startItem = ItemKind.None;
		startColor = ColorKind.Random;
		
		chocolate = false;
	}
	
	/// <summary>
	/// Makes the cell available with a normal start item of random colour. Cage, collector,
	/// chocolate, isPassable and lives are not touched.
	/// </summary>
	public void SetDefault()
	{
		isAvalable = true;
		cellKind = CellKind.Normal;
		startItem = ItemKind.Normal;
		startColor = ColorKind.Random;
	}
}

/*
 * Describes one level: grid size and cell rows, item generators, targets, tutorial steps, limits
 * and win condition. It round-trips through JSON and builds localized goal text. DeserializeJson
 * fills an existing instance rather than creating one, and SerializeJson writes the same keys
 * back, storing the second and third score targets as ratios of TargetScore. The grid is read
 * through GetCell, which applies offsetX and offsetY. GetTargetCount counts matching start items
 * through GetCell when a target's count is negative. The three text methods build a localization
 * key from the win condition and format the item list and limits into it.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class LevelConfig : LevelConfigBoard {
	
	public int numberOfColumns;
	public int numberOfColours = 6;
	public int numberOfRows;
	public int MaxColumnCount = 17;
	public float ChocolateSpawnDelay;
	public List<Row> rows;
	public ItemKind follow;
	public bool generateNormalCandies = true;
	public int offsetX;
	public int offsetY;
	
	#region Serialize/Deserialize
	/// <summary>
	/// Parses s and fills result in place; the caller owns the instance and gets the same reference
	/// back.
	/// </summary>
	public static LevelConfig Deserialize(string s, LevelConfig result) {
	    return DeserializeJson(JsonObject.Parse(s), result);
	}
	
	/// <summary>
	/// Each field is overwritten from source in turn, and a null source returns null with result
	/// untouched. Fields not declared in this class are inherited, and they are filled here too:
	/// score targets, tutorial, campaign and limits.
	/// </summary>
	public static LevelConfig DeserializeJson(JsonObject source, LevelConfig result) {
	    if (source == null) {
	        return null;
	    }
		result.numberOfColumns = (int)source.GetLong("numberOfColumns");
		result.numberOfRows = (int)source.GetLong("numberOfRows");
		result.numberOfColours = (int)source.GetLong("numberOfColours");

		result.MaxColumnCount = (int)source.GetLong("MaxColumnCount");

		// A NaN read leaves ChocolateSpawnDelay at its current value instead of overwriting it.
		float tempChocolateSpawnDelay = (float)source.GetNumber("ChocolateSpawnDelay");
		if (!float.IsNaN(tempChocolateSpawnDelay))
		{
			result.ChocolateSpawnDelay = tempChocolateSpawnDelay;
		}
		
		
		JSONArray rowjsonarray = source.GetArray("rows");
		// Without a "rows" array the existing rows list is kept as it was.
		if (rowjsonarray != null)
		{
			result.rows = new List<Row>();      
			foreach (JSONValue rowitem in rowjsonarray)
			{
				Row tempRow = Row.DeserializeJson(rowitem.Obj);
				result.rows.Add(tempRow);
			}
		}
		
		// Each enum field starts at a default. An empty string keeps that default, and a name that
		// fails to parse is logged while the default stays. Campaign and WinCondition below follow
		// the same pattern.
		result.follow = ItemKind.None;
		try
		{
			string tempString = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("follow"));
			if (tempString != string.Empty)
			{
				result.follow = (ItemKind)Enum.Parse(typeof(ItemKind), tempString);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("Enum parse error " + e);
		}
		result.generateNormalCandies = source.GetBoolean("generateNormalCandies");
		result.offsetX = (int)source.GetLong("offsetX");
		result.offsetY = (int)source.GetLong("offsetY");
		
		// The star ratios must be read before TargetScore, because TargetScore2 and TargetScore3
		// are derived from them further down.
		float tempSecondKoef = (float)source.GetNumber("secondStarKoef");
		if (!float.IsNaN(tempSecondKoef))
		{
			result.secondStarKoef = tempSecondKoef;
		}
		
		float tempThirdKoef = (float)source.GetNumber("thirdStarKoef");
		if (!float.IsNaN(tempThirdKoef))
		{
			result.thirdStarKoef = tempThirdKoef;
		}
		
		JSONArray targetItemCountsjsonarray = source.GetArray("TargetCandies");
		if (targetItemCountsjsonarray != null)
		{
			result.TargetCandies = new List<ItemCount>();
			foreach (JSONValue targetItemCountsItem in targetItemCountsjsonarray)
			{
				ItemCount tempItemCount = ItemCount.DeserializeJson(targetItemCountsItem.Obj);
				result.TargetCandies.Add(tempItemCount);
			}
		}

		JSONArray ItemGeneratorjsonarray = source.GetArray("ItemGenerator");
		if (ItemGeneratorjsonarray != null)
		{
			result.ItemGenerator = new List<ItemGeneratorConfig>();
			foreach (JSONValue ItemGeneratorItem in ItemGeneratorjsonarray)
			{
				ItemGeneratorConfig tempItemGeneratorConfig = ItemGeneratorConfig.DeserializeJson(ItemGeneratorItem.Obj);
				result.ItemGenerator.Add(tempItemGeneratorConfig);
			}
		}

		JSONArray tutorialjsonarray = source.GetArray("tutorial");
		if (tutorialjsonarray != null)
		{
			result.tutorial = new List<TutorialStep>();			
			foreach (JSONValue tutorialStepitem in tutorialjsonarray)
			{
				TutorialStep tempTutorialStep = TutorialStep.DeserializeJson(tutorialStepitem.Obj);
				result.tutorial.Add(tempTutorialStep);
			}
		}

		result.tutorialRandomSeed = (int)source.GetLong("tutorialRandomSeed");

		result.Campaign = Campaign.None;
		try
		{
			string tempString = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("Campaign"));
			if (tempString != string.Empty)
			{
				result.Campaign = (Campaign)Enum.Parse(typeof(Campaign), tempString);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("Enum parse error " + e);
		}
	
		result.Index = (int)source.GetLong("Index");
	
		result.TargetScore = (int)source.GetLong("TargetScore");
		// Target scores 2 and 3 are kept as coefficients of TargetScore.
		result.TargetScore2 = Mathf.RoundToInt(result.secondStarKoef * result.TargetScore);
		result.TargetScore3 = Mathf.RoundToInt(result.thirdStarKoef * result.TargetScore);
		result.author = source.GetString("author");
        result.authorEmail = source.GetString("authorEmail");
        result.id = source.GetString("id");

		result.description = source.GetString("description");
		
		result.WinCondition = WinCondition.None;
		try
		{
			string tempString = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("WinCondition"));
			if (tempString != string.Empty)
			{
				result.WinCondition = (WinCondition)Enum.Parse(typeof(WinCondition), tempString);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("Enum parse error " + e);
		}
		
		result.MoveLimit = (int)source.GetLong("MoveLimit");
		result.TimeLimit = (int)source.GetLong("TimeLimit");

		return result;
	}
	
	public string Serialize() {
	    return SerializeJson().ToString();
	}
	
	/// <summary>
	/// Builds the JSON object with the same key names DeserializeJson reads, plus a "_t" tag; null
	/// lists are left out rather than written empty.
	/// </summary>
	public JsonObject SerializeJson() {
	    JsonObject result = new JsonObject();
	    result.Add("_t", "LevelConfig");
		
		result.Add("numberOfColumns", (long)numberOfColumns);
		result.Add("numberOfRows", (long)numberOfRows);
		result.Add("numberOfColours", (long)numberOfColours);
	    result.Add("MaxColumnCount", (long)MaxColumnCount);

	    result.Add("ChocolateSpawnDelay", ChocolateSpawnDelay);

		if (rows != null)
		{
			JSONArray rowsJSONArray = new JSONArray();          
			foreach (Row rowsitem in rows)
			{
				if (rowsJSONArray != null)
				{
					rowsJSONArray.Add(rowsitem.SerializeJson());
				}
			}
			result.Add("rows", rowsJSONArray);
		}
		// Enum values are saved by name, passed through Utils.EncodeNonAsciiCharacters to match
		// the decode done on read.
		result.Add("follow", Utils.EncodeNonAsciiCharacters(follow.ToString()));
		result.Add("generateNormalCandies", generateNormalCandies);
		result.Add("offsetX", (long)offsetX);
		result.Add("offsetY", (long)offsetY);

		// This recomputes the star ratios and stores them on the instance as a side effect.
		// TargetScore 1000 with TargetScore2 1500 gives 1.5, and a TargetScore of 0 gives 0 so
		// nothing is divided by zero.
		secondStarKoef = TargetScore == 0 ? 0 : (float)TargetScore2 / TargetScore;
		thirdStarKoef = TargetScore == 0 ? 0 : (float)TargetScore3 / TargetScore;
		result.Add("secondStarKoef", secondStarKoef);
		result.Add("thirdStarKoef", thirdStarKoef);
		if (TargetCandies != null)
		{
			JSONArray targetItemCountJSONArray = new JSONArray();			
			foreach (ItemCount targetItemCountsItem in TargetCandies)
			{
				if (targetItemCountJSONArray != null)
				{
					targetItemCountJSONArray.Add(targetItemCountsItem.SerializeJson());
				}
			}
			result.Add("TargetCandies", targetItemCountJSONArray);
		}
		
		if (ItemGenerator != null)
		{
			JSONArray itemGeneratorConfigJSONArray = new JSONArray();			
			foreach (ItemGeneratorConfig targetItemCountsItem in ItemGenerator)
			{
				if (itemGeneratorConfigJSONArray != null)
				{
					itemGeneratorConfigJSONArray.Add(targetItemCountsItem.SerializeJson());
				}
			}
			result.Add("ItemGenerator", itemGeneratorConfigJSONArray);
		}

		if (tutorial != null)
		{
			JSONArray tutorialJSONArray = new JSONArray();			
			foreach (TutorialStep tutorialStepitem in tutorial)
			{
				if (tutorialJSONArray != null)
				{
					tutorialJSONArray.Add(tutorialStepitem.SerializeJson());
				}
			}
			result.Add("tutorial", tutorialJSONArray);
		}

		result.Add("tutorialRandomSeed", (long)tutorialRandomSeed);
		result.Add("Campaign", Utils.EncodeNonAsciiCharacters(Campaign.ToString()));
		result.Add("Index", (long)Index);
		
		result.Add("TargetScore", (long)TargetScore);
		
		result.Add("author", author);
		result.Add("authorEmail", authorEmail);
		result.Add("id", id);
		result.Add("description", description);
		
		result.Add("WinCondition", Utils.EncodeNonAsciiCharacters(WinCondition.ToString()));
		
		result.Add("MoveLimit", (long)MoveLimit);
		result.Add("TimeLimit", (long)TimeLimit);
	    
	    return result;
	}
	#endregion


	#region Size
	
	/// <summary>
	/// The larger of the two dimensions, so 9 columns by 7 rows gives 9.
	/// </summary>
	public int MaxSize {
		get { return numberOfColumns > numberOfRows ? numberOfColumns : numberOfRows; }
	}	
	
	/// <summary>
	/// Any positive delay turns the timer on; zero or negative means none.
	/// </summary>
	public bool IsChocolateTimer {
		get {
			return ChocolateSpawnDelay > 0;
		}
	}
	
	#endregion		
	
	#region CreateStructure
	
	/// <summary>
	/// The offsets shift the logical grid inside the stored rows: with offsetX 2 and offsetY 1,
	/// cell (0,0) is rows[1].cells[2]. An index out of range throws from the list indexer.
	/// </summary>
	public CellConfig GetCell(int column, int row) {
		return rows[row+ offsetY].cells[column + offsetX];
	}

	/// <summary>
	/// Returns "count [sprite] name". None uses the plain localized name. Normal uses a
	/// count-dependent name from LanguageUtils.GetUnits keyed by kind and colour, and every other
	/// kind uses one keyed by kind alone.
	/// </summary>
	public string GetItemCountDescription(ItemCount item)
	{
		int count = GetTargetCount(item);
		switch (item.ItemKind)
		{
		case ItemKind.None: return count + " [" + GameLogic.GetSprite(item.ItemKind, item.Color) + "]" + " " + Localization.Get("ItemKind" + item.ItemKind);
		case ItemKind.Normal: return count + " [" + GameLogic.GetSprite(item.ItemKind, item.Color ) + "]" + " " + LanguageUtils.GetUnits(count, "ItemKind" + item.ItemKind + item.Color, null);
		default: return count + " [" + GameLogic.GetSprite(item.ItemKind, item.Color) + "]" + " " + LanguageUtils.GetUnits(count, "ItemKind" + item.ItemKind, null);
		}
	}

	/// <summary>
	/// A Count of zero or more is returned unchanged. A negative Count is replaced by the number of
	/// visible cells whose start item and colour fit the target, so Count -1 on a grid with 4
	/// matching cells gives 4.
	/// </summary>
	public int GetTargetCount(ItemCount item)
	{
		int count = item.Count;
		if (count < 0)
		{
			count = 0;
			for (int column = 0; column < numberOfColumns ; column++) 
			{
				for (int row = 0; row < numberOfRows; row++)
				{
					CellConfig cell = GetCell(column, row);
					if (CandyHelper.Fit(item, cell.startItem, cell.startColor))
					{
						count++;
					}
				}
			}
		}
		return count;
	}
	
	public string GetFullTargetText()
	{
	   	string itemNames = string.Empty;
	
		string winCondition = string.Empty;
	   	// The key suffix records which limits are active: time only gives "TimeLimit", moves only
	   	// "MoveLimit", and both give "TimeLimitMoveLimit". For example, Scores with 20 moves looks
	   	// up "WinConditionScoresMoveLimit".
	   	if (TimeLimit > 0)
		{
			winCondition += "TimeLimit";
		}
		if (MoveLimit > 0)
		{
			winCondition += "MoveLimit";
		}
		 string winStr = "WinCondition" + WinCondition + winCondition;
	
		switch(WinCondition)
		{
			case WinCondition.None:
				break;
			case WinCondition.Scores:
				break;
			case WinCondition.DestroyTargetItems:
			case WinCondition.CollectTargetItems:
			case WinCondition.ShowTargetItems:
				// Only the three item-based conditions list their targets. Each entry starts on a
				// new line, and Trim later removes the outer newlines.
				foreach (ItemCount itemCountItem in TargetCandies) 
				{
					itemNames += "\n" + GetItemCountDescription(itemCountItem);
				}
				itemNames += "\n";
				break;
			case WinCondition.DestroyAllJelly:
				break;
			case WinCondition.DestroyAllChocolate:
				break;
		}
	
		string timeLimitString = string.Empty;
		if (TimeLimit > 0)
		{
			timeLimitString = LanguageUtils.ToFullStringTime(TimeLimit);
		}
		
		string moveLimitString = string.Empty;
		if (MoveLimit > 0)
		{
			moveLimitString =  LanguageUtils.GetUnits(MoveLimit, "Moves", "{0} {1}");
		}
		
		// The localized format receives {0} the item list, {1} TargetScore, {2} the time text and
		// {3} the moves text; empty strings fill any inactive limit.
		string result = string.Format(Localization.Get(winStr), itemNames, 
		                              TargetScore, timeLimitString, moveLimitString
		                              );
		return result.Trim();		
	}
	
	/// <summary>
	/// Builds the same item list as GetFullTargetText but looks up the "Short" key, which receives
	/// only the item list and TargetScore.
	/// </summary>
	public string GetShortTargetText()
	{
	   	string itemNames = string.Empty;
	
		string winStr = "WinCondition" + WinCondition + "Short";
	
		switch(WinCondition)
		{
			case WinCondition.None:
				break;
			case WinCondition.Scores:
				break;
			case WinCondition.DestroyTargetItems:
			case WinCondition.CollectTargetItems:
			case WinCondition.ShowTargetItems:
				foreach (ItemCount itemCountItem in TargetCandies) 
				{
					itemNames += "\n" + GetItemCountDescription(itemCountItem);					
				}
				itemNames += "\n";
				break;
			case WinCondition.DestroyAllJelly:
				break;
			case WinCondition.DestroyAllChocolate:
				break;
		}
	
		string result = string.Format(Localization.Get(winStr), itemNames, TargetScore);
		return result.Trim();		
	}
	
	/// <summary>
	/// Uses the "Failed" key, then puts a localized reason line in front for a time-out, running
	/// out of moves or a manual loss. Any other lost condition gets no reason line.
	/// </summary>
	public string GetLostTargetText(LostCondition lostCondition)
	{
	   	string itemNames = string.Empty;
	
		string winStr = "WinCondition" + WinCondition + "Failed";
	
		switch(WinCondition)
		{
			case WinCondition.None:
				break;
			case WinCondition.Scores:
				break;
			case WinCondition.DestroyTargetItems:
			case WinCondition.CollectTargetItems:
			case WinCondition.ShowTargetItems:
				foreach (ItemCount itemCountItem in TargetCandies) 
				{
					itemNames += "\n" + GetItemCountDescription(itemCountItem);
				}
				itemNames += "\n";
				break;
			case WinCondition.DestroyAllJelly:
				break;
			case WinCondition.DestroyAllChocolate:
				break;
		}
	
		string result = string.Format(Localization.Get(winStr), itemNames, TargetScore);
		
		switch (lostCondition)
		{
		case LostCondition.TimeOut:
			result = Localization.Get("TimeOut") + "\n" + result;
			break;
		case LostCondition.MovesOut:
			result = Localization.Get("MovesOut") + "\n" + result;
			break;
		case LostCondition.ManualLost:
			result = Localization.Get("ManualLost") + "\n" + result;
			break;
		default:
			break;
		}
		
		return result.Trim();				
	}
	
	
	

	public void NormalizeName() {
		// Copies Name onto the Unity transform's name.
		transform.name = Name;
	}	
	
	/// <summary>
	/// Returns null when the structure is usable, otherwise a message prefixed with the object
	/// name. Only the first row's cell count is compared with numberOfColumns.
	/// </summary>
	public string Check() {
		if (rows == null) {
			return transform.name + ": RowStructures = null";
		}
		if (rows.Count < 1) {
			return transform.name + ": RowStructures empty";
		}
		if (rows[0].cells.Count < numberOfColumns) {
			return transform.name + ": columnStructures.Count < numberOfColumns";
		}
		if (rows.Count < numberOfRows) {
			return transform.name + ": columnStructures[0].cells.Count < numberOfRows";
		}		
		return null;
	}
	
	#endregion

	
	#region Add/Remove Rows
	
	/// <summary>
	/// Appends a row of numberOfColumns fresh cells and keeps numberOfRows in step; rows must
	/// already exist.
	/// </summary>
	public void AddRow() {
		Row row = new Row(rows.Count, numberOfColumns);
		rows.Add(row);
		numberOfRows++;
	}
	
	public void RemoveRow() {
		// Removes a row only when both the list and the counter are positive, so neither goes
		// below zero.
		if (rows.Count > 0 && numberOfRows > 0) {
			rows.RemoveAt(rows.Count-1);
			numberOfRows--;
		}
	}
	
	#endregion
	
	
	#region Utils

	/// <summary>
	/// Returns the constant 2 for every level.
	/// </summary>
	public int GetScene() {
	    return 2;
	}


	/// <summary>
	/// Returns the cells' JSON text itself, one line per cell in row order, so two levels with
	/// identical cell data produce equal strings.
	/// </summary>
	public string GetStructureHash()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		foreach (Row rowsitem in rows)
		{
			foreach (CellConfig cellsitem in rowsitem.cells)
			{
				Utils.AppendLine(sb, cellsitem.Serialize());
			}
		}
		
		return sb.ToString();
	}

	#endregion
}    

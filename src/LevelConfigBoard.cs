using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's identity, goal, limits, star scores and tutorial; LevelConfig adds the board.
/// </summary>
public class LevelConfigBoard : MonoBehaviour
{
	public List<ItemCount> TargetCandies = new List<ItemCount>();
	public List<ItemGeneratorConfig> ItemGenerator = new List<ItemGeneratorConfig>();
	public List<TutorialStep> tutorial;
	public int tutorialRandomSeed;
	public Campaign Campaign;
	public int Index;
	public int TargetScore;
	public int TargetScore2;
	public int TargetScore3;
	public float secondStarKoef;
	public float thirdStarKoef;
	public string author = string.Empty;
	public string authorEmail = string.Empty;
	public string id = string.Empty;
	public string description = string.Empty;
	public WinCondition WinCondition;
	public int MoveLimit;
	public int TimeLimit;

	public string Name
	{
		get { return Campaign + " " + Index; }
	}

	public string FullName
	{
		get { return string.IsNullOrEmpty(description) ? Name : Name + ": " + description; }
	}

	public bool FitTarget(CandyObject candy)
	{
		return TargetCandies.Exists(target => candy.Fit(target));
	}

	/// <summary>
	/// An available cell with a normal item of random colour.
	/// </summary>
	public static CellConfig GetDefaultCell()
	{
		var cell = new CellConfig();
		cell.SetDefault();
		return cell;
	}
}

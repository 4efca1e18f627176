/*
 * Fixed scoring tables for burned items and cleared cell contents; kinds not listed log an error
 * and score 0.
 */
using System;
using UnityEngine;

public static class ScoresSetup
{
	public static int NormalCandy = 0;

	public static int BaseScoreValue = 200;
	public static int AddBurnCountToCageForLine = 5;

	public static int GetScore(ItemKind type, BurnKind burnKind, int index)
	{
		switch (type)
		{
			case ItemKind.Creme:
				return 1000;
			case ItemKind.Creme2:
				return 1000;
			case ItemKind.Cage:
				return 1000;
			case ItemKind.Bomb:
				return 5000;
			case ItemKind.VericalEffect:
			case ItemKind.HorizontalEffect:
			case ItemKind.QuadEffect:
			case ItemKind.Key:
			case ItemKind.Lock:
			case ItemKind.StarEffect:
			case ItemKind.Cross:
			case ItemKind.Normal:
				return GetNormalScore(burnKind, index);
			case ItemKind.Chocolate:
				return 10;
			default:
				Debug.LogError("Unknown candy type: " + type);
				return 0;
		}
	}

	private static int GetNormalScore(BurnKind burnKind, int index)
	{
		switch (burnKind)
		{
			case BurnKind.Direct:
				// The bonus grows by 50 every three steps, starting at index 4: index 3 gives
				// floor(0.97) = 0 and 200, index 4 gives floor(1.29) = 1 and 250, index 7 gives
				// floor(2.26) = 2 and 300.
				return BaseScoreValue + (int)Math.Floor(index / 3.1f) * 50;
			case BurnKind.Splash:
				return BaseScoreValue;
			default:
				Debug.LogError("Unknown " + burnKind);
				return 0;
		}
	}

	public static int GetContentScores(CellKind kind)
	{
		switch (kind)
		{
			case CellKind.Jelly:
			case CellKind.Jelly2:
			case CellKind.MovingJelly:
				return 100;
			case CellKind.Chocolate:
				return 10;
			default:
				Debug.LogError("Unknown " + kind);
				return 0;
		}
	}
}

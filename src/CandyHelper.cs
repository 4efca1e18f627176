/*
 * Static rules about item kinds: which carry a color, their size in cells, and whether a goal
 * entry matches a starting item.
 */
using UnityEngine;

class CandyHelper
{
	public CandyHelper()
	{
	}

	public static bool HasColor(ItemKind itemKind)
	{
		return itemKind == ItemKind.Normal || itemKind == ItemKind.Bomb || itemKind == ItemKind.Lock || itemKind == ItemKind.Cage || itemKind == ItemKind.Key || itemKind == ItemKind.Harvest;
	}

	public static void GetCandyDimensions(ItemKind itemKind, out int width, out int height)
	{
		// Every kind is reported as 1 by 1, so IsMultiCellCandy returns false for all of them.
		width = height = 1;
	}

	public static bool IsMultiCellCandy(ItemKind itemKind)
	{
		int width, height;
		GetCandyDimensions(itemKind, out width, out height);
		return width > 1 || height > 1;
	}

	public static bool Fit(ItemCount item, ItemKind startItem, ColorKind startColor)
	{
		return startItem == item.ItemKind && (item.Color == ColorKind.Random || startColor == item.Color);
	}
}

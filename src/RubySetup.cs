/*
 * Static economy settings: lives, booster prices and counts, ruby conversion ratios, gold packs
 * and star exchange rates. The static constructor copies the gold and star lists into dictionaries
 * keyed by pack and by each pair's key, so lookups by pack or star key see the same entries as the
 * lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoldPackConfig
{
	public GoldPack Pack;
	public int Gold;
	public int Ruby;

	public int GetBonusGold()
	{
		// Gold beyond the straight ruby conversion at RubiesToGoldRatio: Pack50 gives 52500 − 1000
		// × 50 = 2500, Pack1000 gives 1250000 − 1000000 = 250000, and the first pack gives 0.
		return Gold - RubySetup.RubiesToGoldRatio * Ruby;
	}
}

public static class RubySetup
{
	public const int LifeIncomeDelay = 1800;
	public static int MaxLives = 5;
	public static int CampaignUnlockerPrice = 0;
	public static float GiftsInterval = 24 * 3600;
	
	public static DictionaryFixed<SpellKind, int> BoosterPrice = new DictionaryFixed<SpellKind, int>
	{
		{ SpellKind.TimeFreeze, 10 },
		{ SpellKind.AddMoves, 15 },
		{ SpellKind.AddTime, 15 },
		{ SpellKind.Shuffle, 5 },
		{ SpellKind.QuadKiller,20 },
		{ SpellKind.StarEffect,5 },
		{ SpellKind.Killer, 15 },
	};

	public static DictionaryFixed<SpellKind, int> BoosterCount = new DictionaryFixed<SpellKind, int>
	{
		{ SpellKind.TimeFreeze, 1 },
		{ SpellKind.AddMoves, 1 },
		{ SpellKind.AddTime, 1 },
		{ SpellKind.Shuffle, 1 },
		{ SpellKind.QuadKiller,1 },
		{ SpellKind.StarEffect,1 },
		{ SpellKind.Killer, 1 },
	};

	public static int ResurrectPriceRuby = 5;
	public static int StarToRubyRatio = 5;
	public static int LifeToRubyRatio = 5;
	public static int RubiesToGoldRatio = 1000;

	#region Gold

	public static int WealthUpdateTimeout = 5;
	public static List<GoldPackConfig> GoldExchangeRates = new List<GoldPackConfig>
	{ 
			new GoldPackConfig{Gold = 25000,Ruby = 25},
			new GoldPackConfig{Pack = GoldPack.Pack50,Gold = 52500, Ruby = 50 },
			new GoldPackConfig{Pack = GoldPack.Pack100,Gold = 110000, Ruby = 100 },
			new GoldPackConfig{Pack = GoldPack.Pack200,Gold = 230000, Ruby = 200 },
			new GoldPackConfig{Pack = GoldPack.Pack500,Gold = 600000, Ruby = 500 },
			new GoldPackConfig{Pack = GoldPack.Pack1000,Gold = 1250000, Ruby = 1000 },
	};

	public static DictionaryFixed<GoldPack, GoldPackConfig> GoldExchangeRatesDict = new DictionaryFixed<GoldPack, GoldPackConfig>();

	#endregion

	public static List<KeyValuePair<int, int>> StarsExchangeRates = new List<KeyValuePair<int, int>>
	{
		new KeyValuePair<int, int>(2, 10),
		new KeyValuePair<int, int>(5, 25),
		new KeyValuePair<int, int>(10, 50),
		new KeyValuePair<int, int>(20, 100),
		new KeyValuePair<int, int>(30, 150),
		new KeyValuePair<int, int>(100, 400),
	};

	public static DictionaryFixed<int, int> StarsExchangeRatesDict = new DictionaryFixed<int, int>();

	public static int AddMovesCount = 10;
	public static int AddTimeCount = 30;

	/// <summary>
	/// Kinds missing from the table yield 0 instead of throwing; GetBoosterPrice does the same.
	/// </summary>
	public static int GetBoosterCount(SpellKind spellKind)
	{

		if (!BoosterCount.ContainsKey(spellKind))
		{
			return 0;
		}
		return BoosterCount[spellKind];
	}

	public static int GetBoosterPrice(SpellKind spellKind)
	{
		if (!BoosterPrice.ContainsKey(spellKind))
		{
			return 0;
		}
		return BoosterPrice[spellKind];
	}

	static RubySetup()
	{
		foreach (var goldExchangeRate in GoldExchangeRates)
		{
			GoldExchangeRatesDict.Add(goldExchangeRate.Pack, goldExchangeRate);
		}

		foreach (var keyValuePair in StarsExchangeRates)
		{
			StarsExchangeRatesDict.Add(keyValuePair.Key, keyValuePair.Value);
		}
	}

	/// <summary>
	/// Always reports false and sets type to premium_account, so fast purchase is never offered.
	/// </summary>
	public static bool UseFastPurchase(SpellKind spellKind, out PurchaseKind type)
	{
		type = PurchaseKind.premium_account;
		return false;
	}
}

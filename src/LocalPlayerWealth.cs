/*
 * Keeps each resource amount and each enchant as a PlayerPrefs int under "wealth" or "enchant"
 * plus the enum name, and the last heart increase as a tick-count string; every member reads or
 * writes these keys directly, so nothing is cached between calls.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's wealth kept on this device, in PlayerPrefs.
/// </summary>
public class LocalPlayerWealth : PlayerWealth
{
	public int Get(ResourceType resourceType)
	{
		return PlayerPrefs.GetInt("wealth" + resourceType);
	}

	public void Set(ResourceType resourceType, int amount)
	{
		PlayerPrefs.SetInt("wealth" + resourceType, amount);
	}

	public bool HasEnchant(ResourceType itemType)
	{
		// Only a stored 1 counts; an unset key reads as 0 from PlayerPrefs.GetInt.
		return PlayerPrefs.GetInt("enchant" + itemType) == 1;
	}

	public void GiveEnchant(ResourceType itemType)
	{
		PlayerPrefs.SetInt("enchant" + itemType, 1);
	}

	/// <summary>
	/// Refuses, and takes nothing, when there is less than asked.
	/// </summary>
	public bool Consume(ResourceType resourceType, int value, TransactionType type)
	{
		if (Get(resourceType) < value)
		{
			return false;
		}
		// With 10 held, asking 3 stores 7 and returns true; asking 11 changes nothing.
		Set(resourceType, Get(resourceType) - value);
		return true;
	}

	public DateTime LastHeartIncrease
	{
		get
		{
			long ticks;
			// Ticks come back as UTC; a missing or unparsable string gives DateTime.MinValue.
			return long.TryParse(PlayerPrefs.GetString("lastHeartIncrease"), out ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.MinValue;
		}
		set { PlayerPrefs.SetString("lastHeartIncrease", value.Ticks.ToString(CultureInfo.InvariantCulture)); }
	}

	public void AddLocally(ResourceType key, int amount, TransactionType txType, DateTime when)
	{
		// A negative amount subtracts with no check against what is held, unlike Consume.
		Set(key, Get(key) + amount);
	}
}

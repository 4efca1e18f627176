/*
 * Keeps three bonuses in a fixed table keyed by BonusKind and decides when each is granted,
 * storing all usage history as one serialized string in PlayerPrefs. Each grant path reads the
 * history with GetBonusHistory, checks availability, calls Bonus.Process to grant the reward, then
 * calls UpdateBonusData to rewrite that bonus's entry and save the holder again. IsBonusAvailable
 * is not a pure query: for the chained and one-time types it can create or reset history and save
 * it. Day comparisons use whole UTC days counted from Utils.UnixStartTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BonusSetup
{
	/// <summary>
	/// Only three kinds are registered, and GetBonus uses the indexer, so asking for VipBonusGold
	/// or VipBonusStars throws KeyNotFoundException instead of returning null.
	/// </summary>
	static Dictionary<BonusKind, Bonus> bonuses = new Dictionary<BonusKind, Bonus>()
	{
		{ BonusKind.VipBonusRubies, new VipBonus("vipBonusRubies", new Reward(RewardType.RUBIES, 100)) },
		{ BonusKind.ChainedBonus, new ChainedBonus("chainedBonus", new List<Reward>()
		                  		{
									new Reward(RewardType.RUBIES, 5),
									new Reward(RewardType.RUBIES, 10),
									new Reward(RewardType.RUBIES, 15),
									new Reward(RewardType.RUBIES, 20),
									new Reward(RewardType.RUBIES, 25),
									new Reward(RewardType.RUBIES, 30),
									new Reward(RewardType.RUBIES, 50),
		                  		}, 7)},
		{ BonusKind.RegistrationBonus, new OneTimeBonus("registrationBonus", new Reward(RewardType.RUBIES, 10) )},
	};

	public static List<BonusResponse> ProcessAndGetPremiumBonuses()
	{
		// The response is built from the plain reward before Process runs, and no availability
		// check or history update happens on this path.
		var result = new List<BonusResponse>
		{
			GetAsBonusResponse(bonuses[BonusKind.VipBonusRubies]),
		};
		bonuses[BonusKind.VipBonusRubies].Process(GetBonusHistory());
		return result;
	}

	public static Bonus GetBonus(BonusKind bonusKind)
	{
		return bonuses[bonusKind];
	}

	public static void GrantChainedBonusIfAvailable()
	{
		var historyHolder = GetBonusHistory();

		if (!IsBonusAvailable(BonusKind.ChainedBonus, historyHolder))
		{
			return;
		}

		// IsBonusAvailable may already have created or reset the entry in this same holder, so
		// Process computes the reward from that state before UpdateBonusData advances the streak.
		var chainedBonus = GetBonus(BonusKind.ChainedBonus);
		chainedBonus.Process(historyHolder);
		UpdateBonusData(chainedBonus, historyHolder);
		Notifications.RemoveAllLocalNotifications();
		Notifications.ScheduleLocalNotification(DateTime.UtcNow.AddDays(1), Localization.Get("DailyBonusBody"), Localization.Get("DailyBonusTitle"));
	}

	public static void GrantRegistrationBonusIfAvailable()
	{
		var historyHolder = GetBonusHistory();
		var history = historyHolder.GetHistory("registrationBonus");
		// This path ignores IsBonusAvailable and oneTimeAllowed: the bonus counts as taken once
		// its entry has a real lastUsed, which UpdateBonusData sets to now after the grant.
		if (history!=null && history.lastUsed != DateTime.MinValue)
		{
			return;
		}

		Debug.Log("Granting registration bonus");
		var registrationBonus = GetBonus(BonusKind.RegistrationBonus);

		registrationBonus.Process(historyHolder);
		UpdateBonusData(registrationBonus, historyHolder);
	}

	public static bool IsBonusAvailable(BonusKind bonusKind, BonusHistoryHolder historyHolder)
	{

		var bonus = GetBonus(bonusKind);

		if (bonus == null)
		{
			return false;
		}

		var bonusHistory = historyHolder.GetHistory(bonus.bonusId);
		switch (bonus.bonusType)
		{
			case BonusType.PER_DAY_CHAINED:
				if(bonusHistory == null)
				{
					UpdateBonusData(bonus, historyHolder);
					return true;
				}

				// Milliseconds divided down to days and truncated by the int cast give a UTC day
				// index, so 23:59 on one day and 00:01 the next differ by 1 although only two
				// minutes apart.
				int used = (int) ((bonusHistory.lastUsed - Utils.UnixStartTime).TotalMilliseconds/24/60/60/1000);
				int now = (int) ((DateTime.UtcNow - Utils.UnixStartTime).TotalMilliseconds/24/60/60/1000);

				if (used == now)
					return false;
				Debug.Log("used:" + used + " now:" + now);
				if (now - used > 1)
				{
					UpdateBonusData(bonus, historyHolder);
					return true;
				}

				// Reached when the gap is exactly one day or negative; every remaining path
				// returns true, and only a chainedUse above days updates the entry first.
				if (bonusHistory.chainedUse <= ((ChainedBonus)bonus).days)
					return true;

				UpdateBonusData(bonus, historyHolder);
				return true;

			case BonusType.ONE_TIME:

				if (bonusHistory == null)
				{
					bonusHistory = new BonusHistory();
					historyHolder.AddHistory(bonus.bonusId, bonusHistory);
					SetHistoryInPrefs(historyHolder);
				}
				
				return bonusHistory.oneTimeAllowed;
			default:
				return false;
		}
	}

	private static void UpdateBonusData(Bonus bonus, BonusHistoryHolder historyHolder)
	{
		var bonusHistory = historyHolder.GetHistory(bonus.bonusId);
		switch (bonus.bonusType)
		{
			case BonusType.PER_DAY_CHAINED:
				if (bonusHistory==null)
				{
					bonusHistory = new BonusHistory(DateTime.UtcNow, 0);
				}
				else
				{
					int used = (int) ((bonusHistory.lastUsed - Utils.UnixStartTime).TotalMilliseconds/24/60/60/1000);
					int now = (int) ((DateTime.UtcNow - Utils.UnixStartTime).TotalMilliseconds/24/60/60/1000);

					Debug.Log("Days:" + (now - used));
					// Next day: lastUsed moves to now and the streak advances, wrapping at the
					// end, so with days 7 a chainedUse of 7 becomes 1 and 3 becomes 4.
					if (now - used == 1)
					{
						bonusHistory.lastUsed = DateTime.UtcNow;
						if (bonusHistory.chainedUse == ((ChainedBonus) bonus).days)
						{
							bonusHistory.chainedUse = 1;

						}
							
						else 
						{
							bonusHistory.chainedUse++;
						}
					} else if (now - used > 1)
					{
						// A gap of two or more days starts the streak again from its first day.
						bonusHistory.lastUsed = DateTime.UtcNow;
						bonusHistory.chainedUse = 0;
					} else if (now == used)
					{
						bonusHistory.chainedUse++;
					}
					else if (bonusHistory.chainedUse == ((ChainedBonus) bonus).days)
					{
						bonusHistory.chainedUse = -1;
					} else
					{
						if (bonusHistory.chainedUse == -1)
						{
							bonusHistory = new BonusHistory(DateTime.UtcNow, 1);
						}
					}
				}
				break;
			case BonusType.ONE_TIME:
				// oneTimeAllowed false makes IsBonusAvailable answer false from now on, and the
				// real lastUsed makes GrantRegistrationBonusIfAvailable return early.
				bonusHistory = new BonusHistory(DateTime.UtcNow, 1);
				bonusHistory.oneTimeAllowed = false;
				bonusHistory.lastUsed = DateTime.UtcNow;
				break;
			default:
				break;
		}
		historyHolder.AddHistory(bonus.bonusId, bonusHistory);
		SetHistoryInPrefs(historyHolder);
	}

	public static BonusResponse GetAsBonusResponse(Bonus bonus)
	{
		var bonusReward = bonus.GetReward();
		if (bonusReward == null)
			throw new NotImplementedException("Bonus" + bonus.bonusId + " cannot be converted to BonusResponse");

		return new BonusResponse(bonus, bonusReward);
	}

	public static BonusResponse GetAsBonusResponse(Bonus bonus, int day)
	{
		// The base GetReward(day) returns null, so only bonus types that override it can be
		// converted here.
		var bonusReward = bonus.GetReward(day);
		if (bonusReward == null)
			throw new NotImplementedException("Bonus" + bonus.bonusId + " cannot be converted to BonusResponse");

		return new BonusResponse(bonus, bonusReward, day);
	}

	public static void SetHistoryInPrefs(BonusHistoryHolder historyHolder)
	{
		PlayerPrefs.SetString("bonusHistory", historyHolder.Serialize());
	}

	public static BonusHistoryHolder GetBonusHistory()
	{
		return BonusHistoryHolder.Deserialize(PlayerPrefs.GetString("bonusHistory"));
	}

}

/*
 * Checks the ruby bonuses paid at start-up by building a Dev Player on one fixed level several
 * times, keeping PlayerPrefs between starts and shifting the saved bonus history back in time; a
 * last test checks the wallet's spending rule.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BonusTests
{
	private static readonly string Level = Levels.Write(new[] { "R G", "G R" });

	private static int Start()
	{
		new Player(GameKind.Dev, Level, TextWriter.Null);
		return The.playerWealth.Get(ResourceType.Ruby);
	}

	/// <summary>
	/// Moves the chained bonus back by days, optionally setting how far its streak has gone.
	/// </summary>
	private static void MoveBack(int days, int? chainedUse = null)
	{
		BonusHistoryHolder holder = BonusSetup.GetBonusHistory();
		BonusHistory history = holder.GetHistory("chainedBonus");
		// Moving lastUsed into the past makes the next Start act as if that many days had passed;
		// a null chainedUse keeps the stored streak count.
		history.lastUsed = history.lastUsed.AddDays(-days);
		history.chainedUse = chainedUse ?? history.chainedUse;
		BonusSetup.SetHistoryInPrefs(holder);
	}

	[Fact]
	public void StartsGrantRegistrationOnceAndTheDailyStreak()
	{
		PlayerPrefs.DeleteAll();
		Notifications.RemoveAllLocalNotifications();
		Assert.Equal(10 + 5, Start());
		Assert.Single(Notifications.pending);
		Assert.Equal("Daily bonus", Notifications.pending[0].title);
		// A second start on the same day adds nothing.
		Assert.Equal(15, Start());
		MoveBack(1);
		Assert.Equal(15 + 10, Start());
		MoveBack(1);
		Assert.Equal(25 + 15, Start());
		// A two-day gap resets the streak, so the reward falls back to 5.
		MoveBack(2);
		Assert.Equal(40 + 5, Start());
		// With the streak count set to 6, the next day pays 50, and the day after pays 5 again
		// with the count back at 1.
		MoveBack(1, 6);
		Assert.Equal(45 + 50, Start());
		MoveBack(1);
		Assert.Equal(95 + 5, Start());
		Assert.Equal(1, BonusSetup.GetBonusHistory().GetHistory("chainedBonus").chainedUse);
		Assert.Single(Notifications.pending);
	}

	[Fact]
	public void APremiumPlayerAlsoGetsTheVipBonus()
	{
		PlayerPrefs.DeleteAll();
		Start();
		The.playerWealth.GiveEnchant(ResourceType.PremiumAccount);
		// The first start already paid 15 that day, so the extra 100 is the premium bonus alone.
		Assert.Equal(15 + 100, Start());
		Assert.Equal(100, BonusSetup.ProcessAndGetPremiumBonuses()[0].reward.amount);
	}

	[Fact]
	public void TheWalletRefusesToSpendMoreThanItHolds()
	{
		PlayerPrefs.DeleteAll();
		var wealth = new LocalPlayerWealth();
		wealth.Set(ResourceType.Ruby, 4);
		Assert.False(wealth.Consume(ResourceType.Ruby, 5, TransactionType.Booster));
		Assert.Equal(4, wealth.Get(ResourceType.Ruby));
		Assert.True(wealth.Consume(ResourceType.Ruby, 4, TransactionType.Booster));
		Assert.Equal(0, wealth.Get(ResourceType.Ruby));
		Assert.False(wealth.HasEnchant(ResourceType.PremiumAccount));
	}
}
